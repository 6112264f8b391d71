/*
 * Triggers three pelican parts in a staggered sequence once the player comes within range. The
 * first part is hit every frame while in range, and the second and third only after their
 * countdowns, seeded on enable, run out. All settings are read from the player's character data.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class TriplePelican : ObstacleBase
{
    public PelicanRoot RootObj1;
    public PelicanRoot RootObj2;
    public PelicanRoot RootObj3;

    private float size;
    private float waitTimer;
    private float waitTimer2;

    private float antecipation;
    private float hitDuration;
    private float blockDuration;
    private float recoverDuration;
    private float cooldown;

    private void Update()
    {
        // Timers count down only while the player is in range, so the stagger measures time spent
        // in range.
        if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
        {
            hit01();
            // Once a timer reaches zero it is not refilled here, so that part keeps being hit
            // until the next enable.
            if (waitTimer <= 0)
            {
                hit02();
            }
            else
            {
                waitTimer -= Time.deltaTime;
            }
            if (waitTimer2 <= 0)
            {
                hit03();
            }
            else
            {
                waitTimer2 -= Time.deltaTime;
            }
        }
    }

    private void OnEnable()
    {
        // Clears leftover coroutines before the settings are reloaded for reuse.
        killCoroutines();
        distanceToActivate = Singleton<Player>.Instance.character.doubleGuillotine.distanceToActivate;
        antecipation = Singleton<Player>.Instance.character.doubleGuillotine.antecipation;
        hitDuration = Singleton<Player>.Instance.character.doubleGuillotine.hitDuration;
        blockDuration = Singleton<Player>.Instance.character.doubleGuillotine.blockDuration;
        recoverDuration = Singleton<Player>.Instance.character.doubleGuillotine.recoverDuration;
        cooldown = Singleton<Player>.Instance.character.doubleGuillotine.cooldown;
        size = Singleton<Player>.Instance.character.doubleGuillotine.height;
        // Seeds the delays before the second and third parts strike.
        waitTimer = Singleton<Player>.Instance.character.doubleGuillotine.offset;
        // For example, an offset of 0.5 gives hits at 0, 0.5 and 1.0 seconds of in-range time.
        waitTimer2 = waitTimer * 2f;
    }

    private void OnDisable()
    {
        killCoroutines();
    }

    private void OnDestroy()
    {
        // On destroy each root is also killed; disabling only stops coroutines.
        RootObj1.kill();
        RootObj2.kill();
        RootObj3.kill();
        killCoroutines();
    }

    private void hit01()
    {
        RootObj1.hit();
    }

    private void hit02()
    {
        RootObj2.hit();
    }

    private void hit03()
    {
        RootObj3.hit();
    }

}
