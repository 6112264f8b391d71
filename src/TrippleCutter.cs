/*
 * Runs three cutters as independent, repeating drop cycles while the player is within
 * distanceToActivate. Update starts cutter 1 at once, and cutters 2 and 3 after the offset and
 * twice the offset have counted down; each cutter's isAnimating flag allows only one cycle per
 * cutter at a time. A cycle lights three lamps over the anticipation time, enables the attack
 * collider, tweens the cutter down, fires impact effects and shows a block, then tweens the cutter
 * back to its rest height and waits out the cooldown. OnEnable reloads all timings from the
 * character's tripleGuillotine settings and puts everything back at rest.
 */
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using SausageRun;

public class TrippleCutter : ObstacleBase
{
    /// <summary>
    /// Index 0 is the resting lamp sprite and index 1 the warning sprite used during anticipation,
    /// so at least two entries are needed.
    /// </summary>
    public Sprite[] lightSprites;
    /// <summary>
    /// The digits after "light" give a lamp's place in the countdown and the digit after the
    /// underscore its cutter; each is null-checked, so any may be left unassigned.
    /// </summary>
    public SpriteRenderer light01_1, light02_1, light03_1;
    public SpriteRenderer light01_2, light02_2, light03_2;
    public SpriteRenderer light01_3, light02_3, light03_3;
    /// <summary>
    /// Enabled from the moment its cutter starts to fall until blockDuration into the rise.
    /// </summary>
    public Collider2D attackCollider1;
    public Collider2D attackCollider2;
    public Collider2D attackCollider3;
    public GameObject cutter1;
    public GameObject cutter2;
    public GameObject cutter3;
    /// <summary>
    /// Shown when its cutter lands and hidden blockDuration after the cutter starts rising.
    /// </summary>
    public GameObject block1;
    public GameObject block2;
    public GameObject block3;
    public Transform hiPosition1;
    public Transform hiPosition2;
    public Transform hiPosition3;
    public ShakeTransform shakeTransform1;
    public ShakeTransform shakeTransform2;
    public ShakeTransform shakeTransform3;

    /// <summary>
    /// True while a cutter's cycle runs; Update calls hitN every frame, and this flag is what stops
    /// a second cycle from starting.
    /// </summary>
    bool isAnimating1 = false;
    bool isAnimating2 = false;
    bool isAnimating3 = false;

    /// <summary>
    /// In-range seconds left before cutter 2 may start; set to the offset in OnEnable and never
    /// reset, so the stagger applies only to the first cycles.
    /// </summary>
    float waitTimer;        
    /// <summary>
    /// Same for cutter 3, starting at twice the offset: with an offset of 0.5, cutter 3 first drops
    /// 1.0 s of in-range time after cutter 1.
    /// </summary>
    float waitTimer2;
    /// <summary>
    /// Rest height in local y; cutters are snapped to it on enable and tweened back to it after
    /// each hit.
    /// </summary>
    float size;
    float hitDuration; 
    float blockDuration; 
    float recoverDuration; 
    float cooldown; 

	/// <summary>
	/// While the player is out of range the countdowns freeze and no new cycle starts, but cycles
	/// already running carry on to their end.
	/// </summary>
	void Update ()
    {
        if (Vector3.Distance(transform.position, Player.Instance.transform.position) < distanceToActivate)
        {
            hit01();
            if (waitTimer <= 0f)
            {
                hit02();
            }
            else
            {
                waitTimer -= Time.deltaTime;
            }
            if (waitTimer2 <= 0f)
            {
                hit03();
            }
            else
            {
                waitTimer2 -= Time.deltaTime;
            }
        }
    }

    void OnEnable()
    {
        // A cycle stopped part-way leaves its flag true, so the flags are cleared here or that
        // cutter would never start again.
        isAnimating1 = false;
        isAnimating2 = false;
        isAnimating3 = false;
        killCoroutines();
        
        distanceToActivate = Player.Instance.character.tripleGuillotine.distanceToActivate;
        antecipation = Player.Instance.character.tripleGuillotine.antecipation;
        hitDuration = Player.Instance.character.tripleGuillotine.hitDuration;
        blockDuration = Player.Instance.character.tripleGuillotine.blockDuration;
        recoverDuration = Player.Instance.character.tripleGuillotine.recoverDuration;
        cooldown = Player.Instance.character.tripleGuillotine.cooldown;
        size = Player.Instance.character.tripleGuillotine.height;
        waitTimer = Player.Instance.character.tripleGuillotine.offset;
        waitTimer2 = waitTimer * 2f;

        if (light01_1 != null)
        {
            light01_1.sprite = lightSprites[0];
        }
        if (light02_1 != null)
        {
            light02_1.sprite = lightSprites[0];
        }
        if (light03_1 != null)
        {
            light03_1.sprite = lightSprites[0];
        }

        if (light01_2 != null)
        {
            light01_2.sprite = lightSprites[0];
        }
        if (light02_2 != null)
        {
            light02_2.sprite = lightSprites[0];
        }
        if (light03_2 != null)
        {
            light03_2.sprite = lightSprites[0];
        }

        if (light01_3 != null)
        {
            light01_3.sprite = lightSprites[0];
        }
        if (light02_3 != null)
        {
            light02_3.sprite = lightSprites[0];
        }
        if (light03_3 != null)
        {
            light03_3.sprite = lightSprites[0];
        }

        // Pending cutter tweens are cancelled before the positions are set below, so none can move
        // a cutter after it is put back at rest.
        LeanTween.cancel(cutter1.gameObject);
        LeanTween.cancel(cutter2.gameObject);
        LeanTween.cancel(cutter3.gameObject);

        block1.SetActiveCustom(false);
        block2.SetActiveCustom(false);
        block3.SetActiveCustom(false);

        attackCollider1.gameObject.SetActiveCustom (false);
        attackCollider2.gameObject.SetActiveCustom (false);
        attackCollider3.gameObject.SetActiveCustom (false);

        Vector3 localPos = cutter1.transform.localPosition;
        localPos.y = size;
        cutter1.transform.localPosition = localPos;

        localPos = cutter2.transform.localPosition;
        localPos.y = size;
        cutter2.transform.localPosition = localPos;

        localPos = cutter3.transform.localPosition;
        localPos.y = size;
        cutter3.transform.localPosition = localPos;

        shakeTransform1.stop();
        shakeTransform2.stop();
        shakeTransform3.stop();
    }

    /// <summary>
    /// Only tweens on this object itself are cancelled here; the cutters' own tweens are cleared in
    /// OnEnable and OnDestroy.
    /// </summary>
    void OnDisable()
    {
        killCoroutines();
        LeanTween.cancel(gameObject);
    }

    void OnDestroy()
    {
        isAnimating1 = false;
        isAnimating2 = false;
        isAnimating3 = false;
        killCoroutines();
        LeanTween.cancel(cutter1.gameObject);
        LeanTween.cancel(cutter2.gameObject);
        LeanTween.cancel(cutter3.gameObject);
    }

    /// <summary>
    /// A cycle only starts while the fridge is inactive, but turning the fridge on does not stop a
    /// cycle that is already running.
    /// </summary>
    private void hit01()
    {
        if (isAnimating1 == false)
        {
            if (!Player.Instance.isFridgeActive)
            {
                Timing.RunCoroutine(_hit01(), guid);
            }
        }
    }

    /// <summary>
    /// The anticipation is split into three equal waits, one lamp per step: with antecipation 0.9,
    /// lamps light at 0, 0.3 and 0.6 s and the cutter drops at 0.9 s.
    /// </summary>
    private IEnumerator<float> _hit01()
    {
        isAnimating1 = true;
        block1.SetActiveCustom(false);
        attackCollider1.gameObject.SetActiveCustom (false);
        shakeTransform1.shake(0.2f, 0.04f, antecipation);
        if (light01_1 != null)
        {
            light01_1.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light02_1 != null)
        {
            light02_1.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light03_1 != null)
        {
            light03_1.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);

        attackCollider1.gameObject.SetActiveCustom (true);
        // The tween targets -1.8, but landing is detected when the cutter passes -1.4, so impact
        // effects fire without waiting for the bounce ease to settle.
        LeanTween.moveLocalY(cutter1.gameObject, -1.8f, hitDuration).setEaseOutBounce();

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.playGuillotineHit(cutter1.transform.position);
        }

        // timer adds each frame's time until the cutter passes -1.4; the loop only ends once it
        // does.
        float timer = 0;
        while (cutter1.transform.localPosition.y > -1.4f)
        {
            yield return 0;
            timer += Time.deltaTime;
        }
        ParticleManager.Instance.playGuillotineImpact(hiPosition1.position);
        CameraManager.Instance.shake();
        // Lamps return to the rest sprite at the moment of landing.
        if (light01_1 != null)
        {
            light01_1.sprite = lightSprites[0];
        }
        if (light02_1 != null)
        {
            light02_1.sprite = lightSprites[0];
        }
        if (light03_1 != null)
        {
            light03_1.sprite = lightSprites[0];
        }

        block1.SetActiveCustom(true);
        // Pads the wait so at least hitDuration passes from the drop, then waits hitDuration more:
        // with hitDuration 0.5 and a landing after 0.3 s, it waits 0.2 s then 0.5 s, so the rise
        // starts 1.0 s after the drop.
        if (timer < hitDuration)
        {
            yield return Timing.WaitForSeconds(hitDuration - timer);
        }
        yield return Timing.WaitForSeconds(hitDuration);
        // The block waits while the rise tween runs, and recoverDuration and cooldown follow one
        // after another: with blockDuration 0.3, recoverDuration 0.4 and cooldown 1.0, the flag
        // clears 1.7 s after the rise starts.
        LeanTween.moveLocalY(cutter1.gameObject, size, recoverDuration).setEaseOutQuint();
        yield return Timing.WaitForSeconds(blockDuration);
        block1.SetActiveCustom(false);
        attackCollider1.gameObject.SetActiveCustom (false);
        yield return Timing.WaitForSeconds(recoverDuration);
        yield return Timing.WaitForSeconds(cooldown);
        isAnimating1 = false;
    }

    /// <summary>
    /// Starts cutter 2's cycle under the same conditions as hit01.
    /// </summary>
    private void hit02()
    {
        if (isAnimating2 == false)
        {
            if (!Player.Instance.isFridgeActive)
            {
                Timing.RunCoroutine(_hit02(), guid);
            }
        }
    }

    /// <summary>
    /// Same cycle as _hit01, for cutter 2 with its own lamps, collider, block and impact point.
    /// </summary>
    private IEnumerator<float> _hit02()
    {
        isAnimating2 = true;
        block2.SetActiveCustom(false);
        attackCollider2.gameObject.SetActiveCustom (false);
        shakeTransform2.shake(0.2f, 0.04f, antecipation);
        if (light01_2 != null)
        {
            light01_2.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light02_2 != null)
        {
            light02_2.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light03_2 != null)
        {
            light03_2.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);

        attackCollider2.gameObject.SetActiveCustom (true);
        LeanTween.moveLocalY(cutter2.gameObject, -1.8f, hitDuration).setEaseOutBounce();

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.playGuillotineHit(cutter2.transform.position);
        }

        float timer = 0;
        while (cutter2.transform.localPosition.y > -1.4f)
        {
            yield return 0;
            timer += Time.deltaTime;
        }
        ParticleManager.Instance.playGuillotineImpact(hiPosition2.position);
        CameraManager.Instance.shake();
        if (light01_2 != null)
        {
            light01_2.sprite = lightSprites[0];
        }
        if (light02_2 != null)
        {
            light02_2.sprite = lightSprites[0];
        }
        if (light03_2 != null)
        {
            light03_2.sprite = lightSprites[0];
        }
        block2.SetActiveCustom(true);
        if (timer < hitDuration)
        {
            yield return Timing.WaitForSeconds(hitDuration - timer);
        }
        yield return Timing.WaitForSeconds(hitDuration);
        LeanTween.moveLocalY(cutter2.gameObject, size, recoverDuration).setEaseOutQuint();
        yield return Timing.WaitForSeconds(blockDuration);
        block2.SetActiveCustom(false);
        attackCollider2.gameObject.SetActiveCustom (false);
        yield return Timing.WaitForSeconds(recoverDuration);
        yield return Timing.WaitForSeconds(cooldown);
        isAnimating2 = false;
    }

    /// <summary>
    /// Starts cutter 3's cycle under the same conditions as hit01.
    /// </summary>
    private void hit03()
    {
        if (isAnimating3 == false)
        {
            if (!Player.Instance.isFridgeActive)
            {
                Timing.RunCoroutine(_hit03(), guid);
            }
        }
    }

    /// <summary>
    /// Same cycle as _hit01, for cutter 3 with its own lamps, collider, block and impact point.
    /// </summary>
    private IEnumerator<float> _hit03()
    {
        isAnimating3 = true;
        block3.SetActiveCustom(false);
        attackCollider3.gameObject.SetActiveCustom (false);
        shakeTransform3.shake(0.2f, 0.04f, antecipation);
        if (light01_3 != null)
        {
            light01_3.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light02_3 != null)
        {
            light02_3.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);
        if (light03_3 != null)
        {
            light03_3.sprite = lightSprites[1];
        }
        yield return Timing.WaitForSeconds(antecipation / 3);

        attackCollider3.gameObject.SetActiveCustom (true);
        LeanTween.moveLocalY(cutter3.gameObject, -1.8f, hitDuration).setEaseOutBounce();

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.playGuillotineHit(cutter3.transform.position);
        }

        float timer = 0;
        // Landing is detected as for cutter 1, when local y passes -1.4.
        while (cutter3.transform.localPosition.y > -1.4f)
        {
            yield return 0;
            timer += Time.deltaTime;
        }
        ParticleManager.Instance.playGuillotineImpact(hiPosition3.position);
        CameraManager.Instance.shake();
        if (light01_3 != null)
        {
            light01_3.sprite = lightSprites[0];
        }
        if (light02_3 != null)
        {
            light02_3.sprite = lightSprites[0];
        }
        if (light03_3 != null)
        {
            light03_3.sprite = lightSprites[0];
        }
        block3.SetActiveCustom(true);
        if (timer < hitDuration)
        {
            yield return Timing.WaitForSeconds(hitDuration - timer);
        }
        yield return Timing.WaitForSeconds(hitDuration);
        // Cutter 3 rises, clears its block and collider, and waits out recovery and cooldown
        // exactly as cutter 1 does.
        LeanTween.moveLocalY(cutter3.gameObject, size, recoverDuration).setEaseOutQuint();
        yield return Timing.WaitForSeconds(blockDuration);
        block3.SetActiveCustom(false);
        attackCollider3.gameObject.SetActiveCustom (false);
        yield return Timing.WaitForSeconds(recoverDuration);
        yield return Timing.WaitForSeconds(cooldown);
        isAnimating3 = false;
    }
}
