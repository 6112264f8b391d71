using UnityEngine;

/// <summary>
/// Marks a collider that harms the player on touch. The cause is the type of the obstacle it
/// belongs to.
/// </summary>
public class ObstacleAttack : MonoBehaviour
{
    public SausageRun.ObstacleType type
    {
        get { return GetComponentInParent<ObstacleParent>().type; }
    }
}
