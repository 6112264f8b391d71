using System;
using MovementEffects;
using UnityEngine;

/// <summary>
/// Base of the game's behaviours. guid is set by its initialiser, so subclasses that hide Awake
/// still have it; it tags this object's MEC coroutines.
/// </summary>
public class BaseBehavior : MonoBehaviour
{
    protected string guid = Guid.NewGuid().ToString();

    protected virtual void Awake()
    {
    }

    public void killCoroutines()
    {
        Timing.KillCoroutines(guid);
    }

    public void setTrigger(Animator animator, string trigger)
    {
        animator.SetTrigger(trigger);
    }
}
