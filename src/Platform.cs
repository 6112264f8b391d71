/*
 * Retires platforms that fall far behind the camera.
 */
using UnityEngine;

public class Platform : BaseBehavior
{
    public float length;

    protected override void Awake()
    {
        base.Awake();
    }

    private void FixedUpdate()
    {
        // For example, with the camera at x=100 and length 10, the platform deactivates once x <
        // 65.
        if (transform.position.x < Singleton<SausageRun.CameraManager>.Instance.transform.position.x - 25 - length)
        {
            gameObject.SetActiveCustom(false);
        }
    }

}
