/*
 * Triggers "Alarm" on a chain of animators once the player gets within DistanceToTrigger along x,
 * with Delays spacing the animators after the first. Each animator's authored speed is stored by
 * index in Awake, so Animators and _animation_speed must stay aligned, and Delays needs at least
 * Animators.Count - 1 entries. Update sets every animator's speed to zero while the fridge is
 * active.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Obstacles
{

    public class AnimatedObstacleSequence : ObstacleBase
    {
        public List<Animator> Animators;
        public List<float> Delays;
        public float DistanceToTrigger;

        List<float> _animation_speed;
        public float PlayerDistance { get { return transform.position.x - Player.Instance.transform.position.x; } }

        public float GetAnimationSpeed(int i) { return Player.Instance.isFridgeActive ? 0 : _animation_speed[i]; }

        public void Update()
        {
            for (int i = 0; i < Animators.Count; i++)
            {
                Animators[i].speed = GetAnimationSpeed(i);
            }
        }

        public override void Initialize()
        {
            distanceToActivate = DistanceToTrigger;
            killCoroutines();
            Animators.ResetAnimators();
            Timing.RunCoroutine(WaitForPlayer(), guid);
        }

        IEnumerator<float> WaitForPlayer()
        {
            while (PlayerDistance > distanceToActivate)
                yield return 0;

            // Requires at least one animator.
            Animators[0].SetTrigger("Alarm");
            for (int i = 1; i < Animators.Count; i++)
            {
                // Delays are gaps between consecutive alarms, e.g. Delays {0.3, 0.5} fires
                // animators at 0, 0.3 and 0.8 s; fridge freezing does not pause these waits.
                yield return Timing.WaitForSeconds(Delays[i - 1]);
                Animators[i].SetTrigger("Alarm");
            }

        }

        protected override void Awake()
        {
            base.Awake();

            // Captured before any Update changes the speeds.
            _animation_speed = new List<float>(Animators.Count);
            for (int i = 0; i < Animators.Count; i++)
            {
                _animation_speed.Add(Animators[i].speed);
            }
        }
    }

    /// <summary>
    /// Unlike AnimatedObstacle.ResetAnimator, these resets leave animator speed unchanged and
    /// return their argument for chaining.
    /// </summary>
    public static class ParasolExtensions
    {

        public static List<Animator> ResetAnimators(this List<Animator> animators)
        {
            for (int i = 0; i < animators.Count; i++)
            {
                animators[i].ResetTrigger("Alarm");
                animators[i].SetTrigger("Reset");
                animators[i].gameObject.SetActive(false);
                animators[i].gameObject.SetActive(true);
            }
            return animators;
        }

        public static Animator ResetAnimator(this Animator animator)
        {
            animator.ResetTrigger("Alarm");
            animator.SetTrigger("Reset");
            animator.gameObject.SetActive(false);
            animator.gameObject.SetActive(true);
            return animator;
        }
    }
}
