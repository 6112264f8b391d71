/*
 * Animator shortcuts: show or hide the parent object, or fire a trigger.
 */
using UnityEngine;

public static class AnimatorExtension
{
    public static void ToggleParentActive(this Animator animator, bool active)
    {
        // An animator on a root object has no parent, so this throws there.
        animator.transform.parent.gameObject.SetActive(active);
    }

    public static void SetAnimationTrigger(this Animator animator, string trigger)
    {
        animator.SetTrigger(trigger);
    }
}
