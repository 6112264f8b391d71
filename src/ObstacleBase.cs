using UnityEngine;

/// <summary>
/// The working part of an obstacle, under its ObstacleParent. Subclasses act once the player is
/// within distanceToActivate; Initialize runs each time GameManager spawns the obstacle.
/// </summary>
public class ObstacleBase : BaseBehavior
{
    public SausageRun.ObstacleType type;
    public float distanceToActivate;
    protected float antecipation;

    public virtual void Initialize()
    {
    }
}
