using UnityEngine;

/// <summary>
/// Scene singleton: Instance is the last object of T that woke, and null when none exists.
/// </summary>
public class Singleton<T> : BaseBehavior where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this as T;
    }
}
