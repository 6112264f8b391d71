/*
 * Runs a timed fire cycle on a burner obstacle while the player is within activation distance.
 * Each cycle shows the warning light, waits antecipation, turns on fire, particles and an FMOD
 * loop for activeDuration, then switches everything off and waits cooldown. Timings and distance
 * are copied from the player's character settings on every enable. isAnimating keeps Update from
 * starting another cycle while one runs, and enable, disable and destroy reset it and kill the
 * object's coroutines so a reused burner starts idle.
 */
using SausageRun;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class Burner : ObstacleBase
{

    public GameObject fire;
    public Sprite[] lightSprites;
    public SpriteRenderer sprite;
    public ParticleSystem fireParticles;
    bool isAnimating = false;
    float antecipation;
    float activeDuration;
    float cooldown;

    FMOD.Studio.EventInstance audioLoop;

    // Update is called once per frame
    void Update()
    {
        // Distance is measured in 3D; out of range, neither the sound position nor the cycle is
        // updated.
        if (Vector3.Distance(transform.position, Player.Instance.transform.position) > distanceToActivate)
            return;

        if (audioLoop != null)
            audioLoop.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));

        hit();
    }

    void OnEnable()
    {
        fireParticles.setEmissionState(false);
        isAnimating = false;
        killCoroutines();
        fire.SetActiveCustom(false);

        // distanceToActivate comes from the base class and is overwritten here on each enable.
        distanceToActivate = Player.Instance.character.burner.distanceToActivate;
        antecipation = Player.Instance.character.burner.antecipation;
        activeDuration = Player.Instance.character.burner.activeDuration;
        cooldown = Player.Instance.character.burner.cooldown;

        // Index 0 is the idle light and index 1 the warning light shown during antecipation.
        sprite.sprite = lightSprites[0];

        // The loop is created once and only for the Burner type, then reused by later enables.
        if (audioLoop == null && type == SausageRun.ObstacleType.Burner && AudioManager.Instance != null) audioLoop = AudioManager.Instance.createBurnerLoop(transform);
    }

    void OnDisable()
    {
        fireParticles.setEmissionState(false);
        isAnimating = false;
        killCoroutines();

        // Disable only stops the loop; the instance is released in OnDestroy.
        if (audioLoop != null) audioLoop.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    void OnDestroy()
    {
        fireParticles.setEmissionState(false);
        isAnimating = false;
        killCoroutines();
        if (audioLoop != null) audioLoop.release();
    }

    void hit()
    {
        // An active fridge blocks new cycles but does not interrupt one already running.
        if (!isAnimating && !Player.Instance.isFridgeActive)
            Timing.RunCoroutine(_hit(), guid);
    }

    IEnumerator<float> _hit()
    {
        isAnimating = true;

        fire.SetActiveCustom(false);
        sprite.sprite = lightSprites[1];
        yield return Timing.WaitForSeconds(antecipation);

        fire.SetActiveCustom(true);
        fireParticles.setEmissionState(true);
        if (audioLoop != null)
        {
            audioLoop.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
            audioLoop.start();
        }

        yield return Timing.WaitForSeconds(activeDuration);

        //Stop Sound
        if (audioLoop != null) audioLoop.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);

        fire.SetActiveCustom(false);
        fireParticles.setEmissionState(false);
        sprite.sprite = lightSprites[0];
        yield return Timing.WaitForSeconds(cooldown);
        // Clearing the flag only after cooldown sets the repeat period, e.g. 0.5 + 1 + 2 gives a
        // new cycle every 3.5 s while in range.
        isAnimating = false;
    }
}
