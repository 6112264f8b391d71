/*
 * Stomping shoe obstacle. Once the player is near, Update calls hit, which runs one _hit cycle at
 * a time. A cycle has an anticipation shake, then sound, attack collider and the "hit" trigger,
 * then a wait until AttackAnimFinished clears attacking, then block, recover and cooldown phases.
 * All timings are reread from the character's dicer settings on each enable. While the fridge is
 * active, no new cycle starts and the Animator is frozen.
 */
using System.Collections.Generic;
using SausageRun;
using SausageRun.Data;
using UnityEngine;
using MovementEffects;

public class Shoe : ObstacleBase
{
    public Collider2D attackCollider;

    public GameObject attack;
    public GameObject block;
    public Transform hiPosition;

    public Animator myAnim;
    public ShakeTransform shakeTransform;

    public AudioSource hitSound;
    public AudioSource groundImpactSound;

    private bool isAnimating;

    private float size;
    private float timer;

    private float antecipation;
    private float hitDuration;

    private float blockDuration;

    private float recoverDuration;

    private float cooldown;
    private bool attacking;

    public float AnimationSpeed { get; private set; }
    
    public float AnimationSpeedMod
    { 
        get
        {
            if (Singleton<Player>.Instance.isFridgeActive)
            {
                return 0f;
            }
            
            return 1f;
        }
    }

    public float FinalAnimationSpeed
    {
        get
        {
            return _original_speed * AnimationSpeedMod;
        }
    }

    private float _original_speed;

    protected override void Awake()
    {
        base.Awake();
        
        _original_speed = myAnim.speed;
    }

    private void Update()
    {
        // Being in range calls hit every frame, but hit ignores the call while a cycle runs, so a
        // nearby player triggers a new stomp only after the cooldown.
        if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
        {
            hit();
        }
        
        myAnim.speed = FinalAnimationSpeed;
    }

    void OnEnable()
    {
        isAnimating = false;
        killCoroutines();
        AnimationSpeed = _original_speed;

        distanceToActivate = Singleton<Player>.Instance.character.dicer.distanceToActivate;
        antecipation = Singleton<Player>.Instance.character.dicer.antecipation;
        hitDuration = Singleton<Player>.Instance.character.dicer.hitDuration;
        blockDuration = Singleton<Player>.Instance.character.dicer.blockDuration;
        recoverDuration = Singleton<Player>.Instance.character.dicer.recoverDuration;
        cooldown = Singleton<Player>.Instance.character.dicer.cooldown;
        size = Singleton<Player>.Instance.character.dicer.height;

        // Hiding the block and attack collider and stopping the shake lets an enable start idle
        // even if the shoe was disabled mid-attack.
        block.SetActiveCustom(false);
        attackCollider.gameObject.SetActiveCustom(false);
        shakeTransform.stop();
    }

    void OnDisable()
    {
        killCoroutines();
    }

    void OnDestroy()
    {
        isAnimating = false;
        killCoroutines();
    }

    void hit()
    {
        if (Singleton<Player>.Instance.isFridgeActive)
        {
            return;
        }
        
        if (!isAnimating)
        {
            Timing.RunCoroutine(_hit(), guid);
        }
    }

    IEnumerator<float> _hit()
    {
        isAnimating = true;

        block.SetActiveCustom(false);
        attackCollider.gameObject.SetActiveCustom(false);

        //[[[[[Animator state = Idle]]]]]
        shakeTransform.shake(0.2f, 0.04f, antecipation);
        // The three waits add up to the full antecipation, matching the shake length above. For
        // antecipation 0.9, there are three 0.3 s waits.
        yield return Timing.WaitForSeconds(antecipation / 3);
        yield return Timing.WaitForSeconds(antecipation / 3);
        yield return Timing.WaitForSeconds(antecipation / 3);
        PlayHitSound();
        //[[[[[Animator state = Hit]]]]]
        attackCollider.gameObject.SetActiveCustom(true);
        myAnim.SetTrigger("hit");
        attacking = true;

        timer = 0;
        // timer measures how long the stomp animation took. attacking is only cleared by
        // AttackAnimFinished, so without that call this loop does not end and isAnimating stays
        // true.
        while (attacking)
        {
            yield return 0f;
            timer += Time.deltaTime;
        }

        //[[[[[Animator state = Hit -> Block]]]]]
        block.SetActiveCustom(true);

        // If the stomp took less than hitDuration, this waits out the rest, then waits a further
        // hitDuration before the collider is removed. For hitDuration 0.5 and a stomp of 0.2, that
        // is 0.3 s and then 0.5 s.
        if (timer < hitDuration)
        {
            yield return Timing.WaitForSeconds(hitDuration - timer);
        }
        yield return Timing.WaitForSeconds(hitDuration);
        attackCollider.gameObject.SetActiveCustom(false);

        //[[[[[Animator state = Block]]]]]
        yield return Timing.WaitForSeconds(blockDuration);
        //[[[[[Animator state = Block -> Recover]]]]]
        yield return Timing.WaitForSeconds(recoverDuration);
        //[[[[[Animator state = Recover -> Idle]]]]]
        block.SetActiveCustom(false);

        // isAnimating is cleared only after the cooldown, which sets the minimum gap between
        // stomps.
        yield return Timing.WaitForSeconds(cooldown);
        isAnimating = false;
    }
    
    private void PlayHitSound()
    {
        if (hitSound == null)
        {
            return;
        }

        var playerX = Singleton<Player>.Instance.transform.position.x;
        var shoeX = transform.position.x;
        float diff =  shoeX - playerX;
        
        // Only On screen
        if (diff > -5 && diff < 25)
        {
            hitSound.PlayOneShot(hitSound.clip);
        }
    }

    public void AttackAnimFinished ()
    {
        // Clearing attacking releases the wait loop in _hit. The impact effects play at
        // hiPosition, and the ground sound plays only if one is assigned.
        attacking = false;
        Singleton<ParticleManager>.Instance.playDicerImpact(hiPosition.position);
        Singleton<CameraManager>.Instance.shake();

        if (groundImpactSound != null)
        {
            groundImpactSound.Play();
        }
    }
}
