/*
 * Scrolls a ScrollRect's content so that a target element comes into view. A MEC coroutine
 * refreshes canvas layout, waits one frame, then computes the offset in the scroll's local space.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.Utilities
{
    public static class SnapScroller
    {
        public static void Perform(ScrollRect scroll, RectTransform content, RectTransform target)
        {
            // use a coroutine to complete after required updates
            Timing.RunCoroutine(Step(scroll, content, target));
        }

        static IEnumerator<float> Step(ScrollRect scroll, RectTransform content, RectTransform target)
        {
            Debug.LogFormat("Snap To::{0}", target.name);
            // Layout must be current before the positions are read, or stale positions give a
            // wrong offset.
            Canvas.ForceUpdateCanvases();
            yield return 0f;
            
            var contentPosition = (Vector2)scroll.transform.InverseTransformPoint(content.position);
            var targetPosition = (Vector2)scroll.transform.InverseTransformPoint(target.position);
            // Moving content by the content-to-target difference brings the target to the scroll
            // origin.
            var finalPosition = contentPosition - targetPosition;
            // Only horizontal snapping; the vertical position is left unchanged.
            finalPosition.y = content.anchoredPosition.y;
            
            // For example, x = -6000 is not above -5300, so 460 is added, giving -5540.
            var extra = finalPosition.x > -5300f ? 160f : 460f;
            finalPosition.x += extra;
            content.anchoredPosition = finalPosition;
        }
    }
}
