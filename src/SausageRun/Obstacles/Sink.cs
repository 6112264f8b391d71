/*
 * Sink obstacle. While a valid player stays in its trigger and the fridge is off, a walking player
 * is lowered and a running player is raised back toward OriginalY. A per-physics-step counter
 * notices the first step with no contact, then clears OnWater and restores the player's height.
 * Separately, a coroutine chain waits until the player is near, opens the tap and then keeps
 * cycling the open and stop triggers. The Animator is frozen while the fridge is active.
 */
namespace SausageRun.Obstacles
{
    using Data;
    using UnityEngine;
    using System.Collections;

    public class Sink : ObstacleBase
    {
        public string TapOpenTrigger = "TapOpen";
        public string TapStopTrigger = "TapStop";

        public Animator Animator;
        public float ActivationDistance = 20.0f;
        public float TapLoopTime = 1f;
        public float TapStopTime = 1f;
        public float SinkRate;
        public AnimationBoolean TapStopFinished;
        public AudioSource ValveAudio;

        /// <summary>
        /// _frame_counter goes up once per FixedUpdate, and _last_frame_received stores its value
        /// at the latest tagged contact. Unity runs FixedUpdate before that step's trigger
        /// callbacks. Trace: at counter 5, FixedUpdate moves it to 6 and contact sets received to
        /// 6. The next FixedUpdate sees 6 ≠ 5 and moves to 7. With no contact, the one after sees 6
        /// == 6, resets once and moves to 8. After that, 6 ≠ 7, so the reset is not repeated.
        /// </summary>
        int _frame_counter = 1;
        int _last_frame_received;
        
        private float AnimationSpeedMod
        {
            get
            {
                if (Player.isFridgeActive)
                {
                    return 0f;
                }

                return 1f;
            }
        }
        
        private float FinalAnimationSpeed
        {
            get
            {
                return _original_speed * AnimationSpeedMod;
            }
        }

        private Player Player
        {
            get
            {
                return Singleton<Player>.Instance;
            }
        }
        
        public void OnTriggerStay2D(Collider2D other)
        {
            if (!CheckValidPlayer(other))
            {
                return;
            }
            
            // With the fridge active the player's height is left alone, but a tagged contact still
            // refreshes OnWater below.
            if (!Player.isFridgeActive)
            {
                if (Player.IsRunning)
                {
                    PerformLift();
                }
                else
                {
                    PerformSink();
                }
            }
            
            // Sinking and lifting apply to any valid player collider, but only a collider with
            // WalkOnSinkTag records the contact step and sets OnWater.
            if (other.gameObject.GetComponent<WalkOnSinkTag>() == null)
            {
                return;
            }

            _last_frame_received = _frame_counter;
            Player.OnWater = true;
        }

        private void FixedUpdate()
        {
            if (Player.isAlive && (_last_frame_received == (_frame_counter - 1)))
            {
                Player.OnWater = false;
                
                var position = Player.transform.position;
                position.y = Player.OriginalY;
                Player.transform.position = position;
            }
            
            ++_frame_counter;
        }

        private void Update()
        {
            // The speed is set every frame as the Awake-captured speed times 0 (fridge active) or
            // 1, so it returns to normal as soon as the fridge ends.
            Animator.speed = FinalAnimationSpeed;
        }
        
        private float _original_speed;
        public void Awake()
        {
            base.Awake();
            // This is captured once, so FinalAnimationSpeed always multiplies from the original
            // value and never from an already-zeroed speed.
            _original_speed = Animator.speed;
        }

        public void OnEnable()
        {
            // Stopping first means a re-enable does not leave an older tap loop running alongside
            // the new one.
            StopAllCoroutines();
            // In some cases the Sink object is enabled with disabled animation object.
            Animator.gameObject.SetActive(false);
            Animator.gameObject.SetActive(true);

            StartCoroutine(WaitForSausage());
        }

        private IEnumerator WaitForSausage()
        {            
            yield return null; // Skip one frame, because player's component Awake does not occur immediately;

            // The distance is signed (sink x minus player x), so the wait ends once the player is
            // within ActivationDistance before the sink, or anywhere past it. For a sink at x=100
            // with ActivationDistance 20, it ends when the player reaches x=80.
            yield return StartCoroutine(WaitDistance(ActivationDistance));
            Animator.SetTrigger(TapOpenTrigger);
            if (ValveAudio != null)
            {
                ValveAudio.Play();
            }
            else
            {
                Debug.LogWarning("Value audio is null for: " + gameObject.name);
            }
            StartCoroutine(LoopTap());
        }

        private IEnumerator LoopTap()
        {
            // Each cycle goes: TapLoopTime open, stop trigger, wait until TapStopFinished tests
            // true, TapStopTime pause, reopen. Each cycle then starts a fresh copy of this
            // coroutine rather than looping in place.
            yield return new WaitForSeconds(TapLoopTime);
            Animator.SetTrigger(TapStopTrigger);
            while (!TapStopFinished)
            {
                // Wait for animation to finish
                yield return null;
            }
            yield return new WaitForSeconds(TapStopTime);
            Animator.SetTrigger(TapOpenTrigger);
            StartCoroutine(LoopTap());
        }

        private IEnumerator WaitDistance(float target)
        {
            // Starting at float.MaxValue forces at least one yielded frame before the first real
            // measurement.
            var distance = float.MaxValue;
            while (distance > target)
            {
                yield return null;
                distance = transform.position.x - Singleton<Player>.Instance.transform.position.x;
            }
        }

        private void PerformLift()
        {
            var position = Player.transform.position;
            // Lifting runs at three quarters of SinkRate and is capped at OriginalY. With SinkRate
            // 4 and a 0.02 s step, the player rises 0.06 per call.
            position += new Vector3(0, SinkRate * Time.deltaTime * .75f, 0);
            position.y = position.y > Player.OriginalY ? Player.OriginalY : position.y;
            Player.transform.position = position;
        }

        private void PerformSink()
        {
            var playerTransform = Singleton<Player>.Instance.transform;
            var position = playerTransform.position;
            // Called from OnTriggerStay2D, where Time.deltaTime is the fixed step. With SinkRate 4
            // and a 0.02 s step, the player drops 0.08 per call, never below y = -10.
            position -= new Vector3(0, SinkRate * Time.deltaTime, 0);
            position.y = Mathf.Max(position.y, -10);
            playerTransform.position = position;
        }

        bool CheckValidPlayer(Collider2D other)
        {
            // A GillFin player fails this check, so it neither sinks nor gets OnWater set. The
            // check also needs the player alive and the collider tagged "Player".
            return Player.isAlive
                   && other.CompareTag("Player")
                   && Player.playerType != SausageType.GillFin;
        }
    }
}
