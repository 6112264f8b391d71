using UnityEngine;

/// <summary>
/// Jitters its transform around the local position it had when the shake began, and puts it back
/// there when the shake ends or is stopped.
/// </summary>
public class ShakeTransform : MonoBehaviour
{
    private Vector3 origin;
    private float magnitude;
    private float interval;
    private float remaining;
    private float nextMove;
    private bool shaking;

    /// <summary>
    /// For duration seconds, moves to a new random offset of up to magnitude on x and y every
    /// interval seconds.
    /// </summary>
    public void shake(float magnitude, float interval, float duration)
    {
        if (!shaking)
        {
            origin = transform.localPosition;
        }
        this.magnitude = magnitude;
        this.interval = interval;
        remaining = duration;
        nextMove = 0f;
        shaking = true;
    }

    public void stop()
    {
        if (!shaking)
        {
            return;
        }
        shaking = false;
        transform.localPosition = origin;
    }

    private void Update()
    {
        if (!shaking)
        {
            return;
        }
        remaining -= Time.deltaTime;
        if (remaining <= 0f)
        {
            stop();
            return;
        }
        nextMove -= Time.deltaTime;
        if (nextMove <= 0f)
        {
            nextMove = interval;
            transform.localPosition = origin + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0f);
        }
    }

    private void OnDisable()
    {
        stop();
    }
}
