/*
 * Saw obstacle with three motions chosen by type. OnEnable reads per-type settings from the
 * player's character data and places the blade. Update advances moveTimer only while the player is
 * near and the fridge is off; vertical saws also pause on a cycle. FixedUpdate turns moveTimer
 * into a cosine or sine offset for the blade's rigidbody. It also tweens the FMOD loop's "switch"
 * parameter each time the blade nears either end of its vertical travel. The _hit coroutine is a
 * separate tween-based stroke started through hit.
 */
using System;
using System.Collections.Generic;
using FMODUnity;
using MovementEffects;
using Project.Scripts.Utils.Extensions;
using SausageRun;
using UnityEngine;

public class Saw : ObstacleBase
{
    public GameObject saw;
    public AudioSource LoopingAudio;
    public bool UseFMODLoop = true;
    
    private bool isAnimating;
    private float size;
    private float loopDuration;
    private float waitDuration;
    private FMOD.Studio.EventInstance audioLoop;
    private int direction;
    private float start;
    private float end;
    private float moveTimer;
    private float move2Timer;
    private float waitTimer;
    private Rigidbody2D rb;
    private float _original_volume;

    public float PlayerDistance
    {
        get
        {
            return Math.Abs(this.transform.position.x - Singleton<Player>.Instance.transform.position.x);
        }
    }

    public override void Initialize()
    {
        LoopingAudio.PlaySound();
    }
    
    protected override void Awake()
    {
        base.Awake();
        rb = saw.GetComponent<Rigidbody2D>();
        
        // Volume is captured once so Update can mute the sound and later restore this level.
        _original_volume = LoopingAudio.GetVolume();
    }

    void Update ()
    {
        var player = Singleton<Player>.Instance;
        // The volume is 0 with the fridge active, otherwise 0 when the player is more than 25
        // units away along x, otherwise the volume captured in Awake.
        var volume = player.isFridgeActive ? 0 : PlayerDistance > 25 ? 0 : _original_volume;
        LoopingAudio.SetVolume(volume);
        
        // This uses full 3D distance, unlike PlayerDistance, which only measures along x.
        if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate && !Singleton<Player>.Instance.isFridgeActive)
        {
            if (waitTimer > 0)
            {
                waitTimer -= Time.deltaTime;
            }

            // A vertical saw's moveTimer runs only while waitTimer is not positive. move2Timer
            // counts up to 2·loopDuration, one full period of sin(t·π/loopDuration), and then
            // starts a waitDuration pause. With the OnEnable offsets, a VerticalSaw first pauses
            // at moveTimer 0.5L, where sin = 1, and an inverted one at 1.5L, where sin = −1. Both
            // give an offset of 1.5 + size, so every pause happens at the top.
            switch (type)
            {
                default:
                    moveTimer += Time.deltaTime;
                    break;

                case ObstacleType.VerticalSaw:
                case ObstacleType.InvertedVerticalSaw:
                    if (waitTimer <= 0)
                    {
                        moveTimer += Time.deltaTime;
                        move2Timer += Time.deltaTime;

                        if (move2Timer >= loopDuration * 2)
                        {
                            move2Timer = 0;
                            waitTimer = waitDuration;
                        }
                    }
                    break;
            }
        }
    }
    
    void FixedUpdate ()
    {
        if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
        {
            if (audioLoop != null)
            {
                audioLoop.set3DAttributes(transform.position.To3DAttributes());
            }
             
            switch (type)
            {
                case ObstacleType.Slicer:
                    // The x offset runs from size (t=0) down to 0 (t=loopDuration) and back over
                    // 2·loopDuration. For size 4 and loopDuration 1: t=0 gives 4, t=0.5 gives 2,
                    // t=1 gives 0.
                    rb.MovePosition((Vector2)transform.position + Vector2.right * (0.5f * size + 0.5f * size * Mathf.Cos(moveTimer * Mathf.PI / loopDuration)));
                    break;

                case ObstacleType.VerticalSaw:
                    // The y offset spans 1.5 to 1.5 + size and starts at its midpoint, 1.5 +
                    // size/2, which matches the blade placement in OnEnable. It moves upward
                    // first.
                    rb.MovePosition((Vector2)transform.position + Vector2.up * (1.5f + 0.5f * size + 0.5f * size * Mathf.Sin(moveTimer * Mathf.PI / loopDuration)));
                    break;

                case ObstacleType.InvertedVerticalSaw:
                    // This mirrors the vertical case, so it starts at the same midpoint but moves
                    // downward first.
                    rb.MovePosition((Vector2)transform.position + Vector2.up * (1.5f + 0.5f * size - 0.5f * size * Mathf.Sin(moveTimer * Mathf.PI / loopDuration)));
                    break;
            }

            // direction records which end the blade is heading toward. On reaching it, the blade
            // tweens "switch" between start and end over 0.1 s, and the swap makes the next tween
            // run the other way. The thresholds sit 0.1 inside the 1.5 and 1.5 + size limits, so a
            // sine that only approaches an extreme is still detected.
            if (direction > 0)
            {
                if (saw.transform.localPosition.y < 1.6f)
                {
                    direction = -1;
                    // 1 -> 0
                    LeanTween.value(saw.gameObject, setSwitch, start, end, 0.1f).setEaseOutQuad();

                    // Setup for the opposite direction
                    start = start == 0 ? 1 : 0;
                    end = end == 0 ? 1 : 0;
                }
            }
            else
            {
                if (saw.transform.localPosition.y > 1.5f + size - 0.1f)
                {
                    direction = 1;
                    // 0 -> 1
                    LeanTween.value(saw.gameObject, setSwitch, start, end, 0.1f).setEaseOutQuad();

                    // Setup for the opposite direction
                    start = start == 0 ? 1 : 0;
                    end = end == 0 ? 1 : 0;
                }
            }
        }
    }

    void OnEnable ()
    {
        // Running strokes, tweens and timers are cleared first, so every enable starts from the
        // same state before the settings are read.
        isAnimating = false;
        killCoroutines();
        LeanTween.cancel(saw.gameObject);

        moveTimer = 0;
        waitTimer = 0;

        switch (type)
        {
            case ObstacleType.Slicer:
                distanceToActivate = Singleton<Player>.Instance.character.slicer.distanceToActivate;
                loopDuration = Singleton<Player>.Instance.character.slicer.loopDuration;
                transform.localPosition = new Vector3(-4, Singleton<Player>.Instance.character.slicer.height, 0);
                size = Singleton<Player>.Instance.character.slicer.length;
                saw.transform.localPosition = Vector3.up * size;
                break;

            case ObstacleType.VerticalSaw:
            case ObstacleType.InvertedVerticalSaw:
                distanceToActivate = Singleton<Player>.Instance.character.verticalSaw.distanceToActivate;
                loopDuration = Singleton<Player>.Instance.character.verticalSaw.loopDuration;
                waitDuration = Singleton<Player>.Instance.character.verticalSaw.waitDuration;
                transform.localPosition = Vector3.up * Singleton<Player>.Instance.character.verticalSaw.height;
                size = Singleton<Player>.Instance.character.verticalSaw.length;
                // The blade starts at the centre of its travel, matching the sine offset at
                // moveTimer 0.
                saw.transform.localPosition = Vector3.up * (1.5f + size * 0.5f);
                break;
        }

        switch (type)
        {
            case ObstacleType.VerticalSaw:
                // These offsets set where the first pause falls (see the pause cycle in Update).
                move2Timer = 1.5f * loopDuration;
                break;

            case ObstacleType.InvertedVerticalSaw:
                move2Timer = 0.5f * loopDuration;
                break;
        }

        // Starting with direction −1 and start/end 0→1 makes the first crossing, near the top,
        // tween switch from 0 to 1.
        direction = -1;
        start = 0;
        end = 1;

        // The FMOD loop is created only once per component, only for the vertical and
        // double-vertical types, and only when an AudioManager instance exists. Later enables
        // reuse it, OnDisable stops it immediately and OnDestroy releases it.
        if (audioLoop == null && UseFMODLoop)
        {
            switch (type)
            {
                case ObstacleType.VerticalSaw:
                case ObstacleType.DoubleVerticalSaw:
                case ObstacleType.InvertedVerticalSaw:
                case ObstacleType.InvertedDoubleVerticalSaw:
                    if (Singleton<AudioManager>.Instance != null)
                    {
                        audioLoop = Singleton<AudioManager>.Instance.createSawLoop(transform);
                    }

                    break;
            }
        }

        if (audioLoop != null)
        {
            audioLoop.set3DAttributes(transform.position.To3DAttributes());
            audioLoop.start();
        }
    }

    void OnDisable ()
    {
        killCoroutines();

        isAnimating = false;
        killCoroutines();
        LeanTween.cancel(saw.gameObject);

        if (audioLoop != null)
        {
            audioLoop.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
    }

    void OnDestroy ()
    {
        killCoroutines();

        isAnimating = false;
        LeanTween.cancel(saw.gameObject);
        if (audioLoop != null) audioLoop.release();
    }

    /// <summary>
    /// This is the tween callback, so it receives eased values between start and end over the 0.1 s
    /// tween.
    /// </summary>
    private void setSwitch (float val)
    {
        if (audioLoop != null)
        {
            audioLoop.setParameterValue("switch", val);
        }
    }
    
    void hit ()
    {
        if (Singleton<Player>.Instance.isFridgeActive)
        {
            return;
        }
        
        // No stroke starts while the fridge is active, during the tutorial, or while one is
        // already running. The stroke runs on the FixedUpdate segment under this obstacle's guid.
        if (!isAnimating && !UserState.isTutorialEnabled)
        {
            Timing.RunCoroutine(_hit(), Segment.FixedUpdate, guid);
        }
    }

    private IEnumerator<float> _hit ()
    {
        // isAnimating stays true for the whole stroke to block overlaps. A VerticalSaw goes
        // centre→top in L/2, pauses waitDuration, goes top→bottom (1.5) in L, then bottom→centre
        // in L/2, for 2L + waitDuration in total. The inverted saw first goes down, then up,
        // pausing at the top. The Slicer goes to 0 and back to size, taking L each way.
        isAnimating = true;
        
        switch (type)
        {
            case ObstacleType.Slicer:
                LeanTween.moveLocalY(saw.gameObject, 0, loopDuration).setEaseInOutSine();
                yield return Timing.WaitForSeconds(loopDuration);
                LeanTween.moveLocalY(saw.gameObject, size, loopDuration).setEaseInOutSine();
                yield return Timing.WaitForSeconds(loopDuration);
                break;

            case ObstacleType.VerticalSaw:
                LeanTween.moveLocalY(saw.gameObject, 1.5f + size, loopDuration * 0.5f).setEaseOutSine();
                yield return Timing.WaitForSeconds(loopDuration * 0.5f);
                if (waitDuration > 0)
                {
                    yield return Timing.WaitForSeconds(waitDuration);
                }
                LeanTween.moveLocalY(saw.gameObject, 1.5f, loopDuration).setEaseInOutSine();
                yield return Timing.WaitForSeconds(loopDuration);
                LeanTween.moveLocalY(saw.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine();
                yield return Timing.WaitForSeconds(loopDuration * 0.5f);
                break;

            case ObstacleType.InvertedVerticalSaw:
                LeanTween.moveLocalY(saw.gameObject, 1.5f, loopDuration * 0.5f).setEaseOutSine();
                yield return Timing.WaitForSeconds(loopDuration * 0.5f);
                LeanTween.moveLocalY(saw.gameObject, 1.5f + size, loopDuration).setEaseInOutSine();
                yield return Timing.WaitForSeconds(loopDuration);
                if (waitDuration > 0)
                {
                    yield return Timing.WaitForSeconds(waitDuration);
                }
                LeanTween.moveLocalY(saw.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine();
                yield return Timing.WaitForSeconds(loopDuration * 0.5f);
                break;
        }
        
        isAnimating = false;
    }
}
