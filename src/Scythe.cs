/*
 * Scythe obstacle, driven by its Animator and a looping AudioSource. On enable it positions itself
 * from the character's slicer settings. Each frame the Animator runs at its Awake-captured speed,
 * or at 0 while the fridge is active. The audio is muted while the fridge is active or when the
 * player is more than 20 units away along x.
 */
using System;
using Project.Scripts.Utils.Extensions;
using UnityEngine;

public class Scythe : ObstacleBase
{
    public GameObject saw;

    public Animator Animator;
    public AudioSource LoopingAudio;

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

    public float PlayerDistance
    {
        get
        {
            return Math.Abs(this.transform.position.x - Singleton<Player>.Instance.transform.position.x);
        }
    }
    
    private float _original_volume;
    private float _original_speed;
    private float size;
    protected override void Awake()
    {
        base.Awake();
        _original_speed = Animator.speed;
        _original_volume = LoopingAudio.GetVolume();
    }
    
    private void Update ()
    {
        Animator.speed = FinalAnimationSpeed;
        
        var player = Singleton<Player>.Instance;
        // Same muting rule as the saw, but with a 20-unit range along x.
        var volume = player.isFridgeActive ? 0 : PlayerDistance > 20 ? 0 : _original_volume;
        LoopingAudio.SetVolume(volume);
    }

    private void OnEnable ()
    {
        killCoroutines();
        // AnimationSpeed only records the captured speed; the Animator itself is driven from
        // FinalAnimationSpeed in Update.
        AnimationSpeed = _original_speed;
        
        transform.localPosition = new Vector3(-4, Singleton<Player>.Instance.character.slicer.height, 0);
        distanceToActivate = Singleton<Player>.Instance.character.slicer.distanceToActivate;
        size = Singleton<Player>.Instance.character.slicer.length;
        saw.transform.localPosition = Vector3.up * size;

        // The loop starts on every enable and is stopped in both OnDisable and OnDestroy.
        LoopingAudio.PlaySound();
    }

    void OnDisable ()
    {
        killCoroutines();
        LoopingAudio.StopPlaying();
    }

    void OnDestroy ()
    {
        killCoroutines();
        LoopingAudio.StopPlaying();
    }
}
