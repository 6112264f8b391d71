/*
 * Fires a one-shot "Alarm" animation once the player gets within DistanceToTrigger along x, and
 * freezes the animator while the fridge is active. Awake records the animator's authored speed,
 * and Initialize resets the animator and starts the wait.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Obstacles
{

    public class AnimatedObstacle : ObstacleBase
    {
        public Animator Animator;
        public float DistanceToTrigger;

        float _animation_speed;
        public float AnimationSpeed { get { return Player.Instance.isFridgeActive ? 0 : _animation_speed; } }
        /// <summary>
        /// Positive while the obstacle is ahead of the player, e.g. obstacle at x 20 and player at
        /// 12 gives 8.
        /// </summary>
        public float PlayerDistance { get { return transform.position.x - Player.Instance.transform.position.x; } }

        public void ResetAnimator()
        {
            Animator.speed = _animation_speed;
            Animator.ResetTrigger("Alarm");
            Animator.SetTrigger("Reset");
            // Toggling the object off and on makes the animator start over.
            Animator.gameObject.SetActive(false);
            Animator.gameObject.SetActive(true);
        }

        public void Update()
        {
            Animator.speed = AnimationSpeed;
        }

        public override void Initialize()
        {
            distanceToActivate = DistanceToTrigger;
            killCoroutines();
            ResetAnimator();
            Timing.RunCoroutine(WaitForPlayer(), guid);
        }
        IEnumerator<float> WaitForPlayer()
        {
            while (PlayerDistance > distanceToActivate)
                yield return 0;

            Animator.SetTrigger("Alarm");
        }

        protected override void Awake()
        {
            base.Awake();
            // Read here, before Update starts overwriting Animator.speed.
            _animation_speed = Animator.speed;
        }

    }


}
