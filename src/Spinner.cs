/*
 * Rotating knives obstacle. While the player is within distanceToActivate of parent and the fridge
 * is off, FixedUpdate turns the blade's rigidbody one full turn per loopDuration. When the player
 * is out of range and the fridge becomes active, tweens and coroutines are cancelled and the
 * rotation is snapped to 0, once per freeze, guarded by freezeActive. The looping audio is muted
 * while the fridge is active. On enable, only the RotatingKnives type reads height, range and
 * loopDuration from the character data.
 */
using System.Collections.Generic;
using MovementEffects;
using Project.Scripts.Utils.Extensions;
using UnityEngine;

public class Spinner : ObstacleBase
{
    public Transform parent;
    public GameObject spinner;

    public AudioSource LoopingAudio;
    
    private bool isAnimating;
    private float loopDuration;
    private float _original_volume;

    private bool freezeActive = false;
    private Rigidbody2D rb;
    
    /// <summary>
    /// The loop started here is stopped in both OnDisable and OnDestroy.
    /// </summary>
    public override void Initialize()
    {
        LoopingAudio.PlaySound();
    }
    protected override void Awake()
    {
        base.Awake();
        rb = spinner.GetComponent<Rigidbody2D>();
        _original_volume = LoopingAudio.GetVolume();
    }

    public void Update ()
    {
        var volume = Singleton<Player>.Instance.isFridgeActive ? 0 : _original_volume;
        LoopingAudio.SetVolume(volume);
    }

    void FixedUpdate ()
    {
        if (Vector3.Distance(parent.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
        {
            hit();
        }
        else if (!freezeActive && Singleton<Player>.Instance.isFridgeActive)
        {
            killCoroutines();
            LeanTween.cancel(spinner.gameObject);
            freezeActive = true;
            rb.rotation = 0;
        }
    }

    void OnEnable ()
    {
        isAnimating = false;
        // Starting freezeActive from the fridge state means an enable during a fridge skips the
        // snap-to-zero.
        freezeActive = Singleton<Player>.Instance.isFridgeActive;
        killCoroutines();
        LeanTween.cancel(spinner.gameObject);
        spinner.transform.localRotation = Singleton<Player>.Instance.isFridgeActive ? Quaternion.identity : Quaternion.Euler(0, 0, 0);

        switch (type)
        {
            case SausageRun.ObstacleType.RotatingKnives:
                transform.localPosition = Vector3.up * Singleton<Player>.Instance.character.rotatingKnives.height;
                distanceToActivate = Singleton<Player>.Instance.character.rotatingKnives.distanceToActivate;
                loopDuration = Singleton<Player>.Instance.character.rotatingKnives.loopDuration;
                break;
        }
    }
    
    void OnDisable ()
    {
        LoopingAudio.StopPlaying();
        isAnimating = false;
        killCoroutines();
        LeanTween.cancel(spinner.gameObject);
    }

    void OnDestroy ()
    {
        isAnimating = false;
        LoopingAudio.StopPlaying();
        killCoroutines();
        LeanTween.cancel(spinner.gameObject);
    }

    void hit ()
    {
        if (!Singleton<Player>.Instance.isFridgeActive)
        {
            // Degrees per step are 360 / loopDuration · Δt. With loopDuration 2 and a 0.02 s step,
            // that is 3.6° per step, so 100 steps make 360°.
            rb.MoveRotation(rb.rotation + 360 / loopDuration * Time.deltaTime);
        }
    }

    /// <summary>
    /// A tween-based spin in four quarter turns of loopDuration/4 each, ending back at 0°.
    /// isAnimating is held true for its length.
    /// </summary>
    private IEnumerator<float> _hit()
    {
        isAnimating = true;

        LeanTween.rotateLocal(spinner.gameObject, new Vector3(0, 0, 90), loopDuration * 0.25f);
        yield return Timing.WaitForSeconds(loopDuration * 0.25f);
        LeanTween.rotateLocal(spinner.gameObject, new Vector3(0, 0, 180), loopDuration * 0.25f);
        yield return Timing.WaitForSeconds(loopDuration * 0.25f);
        LeanTween.rotateLocal(spinner.gameObject, new Vector3(0, 0, 270), loopDuration * 0.25f);
        yield return Timing.WaitForSeconds(loopDuration * 0.25f);
        LeanTween.rotateLocal(spinner.gameObject, new Vector3(0, 0, 0), loopDuration * 0.25f);
        yield return Timing.WaitForSeconds(loopDuration * 0.25f);
        
        isAnimating = false;
    }
}
