/*
 * Bone marker that BodyType collects; Awake only calls BaseBehavior's Awake.
 */
using UnityEngine;
using SausageRun.Settings;

public class Joint : BaseBehavior
{
    protected override void Awake()
    {
        base.Awake();
    }
}
