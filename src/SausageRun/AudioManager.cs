/*
 * Plays the game's sound. Music, stingers and obstacle sounds go through FMOD Studio events. Water
 * steps, drowning and other clips go through Unity AudioSources, most of them taken from a pool of
 * 16 sources added to this object. Music and sound preferences are stored in Prefs and applied
 * through two FMOD VCAs, the obstacle bus and Unity's global listener volume. Start creates the
 * FMOD handles and the pool, so the playback and volume methods rely on it having run. Volume is
 * recomputed whenever gameplay or game over begins and is forced to zero while an interstitial is
 * showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SausageRun.Data;
using FMOD.Studio;
using FMODUnity;
using SausageRun.Settings;
using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// Inspector-serialized group of the player's death AudioSource lists and the FMOD event paths
    /// for player and UI one-shots; the string values are defaults that serialized inspector values
    /// replace.
    /// </summary>
    [Serializable]
    public class PlayerAudio
    {
        /// <summary>
        /// playDeath plays one source at random from one of these lists; null lists, empty lists
        /// and null entries are skipped.
        /// </summary>
        public AudioSource[] smokedDeathList;
        public AudioSource[] weisswurstDeathList;
        public AudioSource[] blutwurstDeathList;
        
        [EventRef] public string highscoreEvent = "event:/interface/ui_highscrore_new";
        [EventRef] public string stepEvent = "event:/player/gp_sausage_run";
        [EventRef] public string coinEvent = "event:/interface/ui_coin_pickup";
        [EventRef] public string modBunEvent = "event:/interface/ui_mod_bun";
        [EventRef] public string modFreezeEvent = "event:/interface/ui_mod_freeze";
        [EventRef] public string modEnlargeEvent = "event:/interface/ui_mod_enlarge";
        [EventRef] public string modShrinkEvent = "event:/interface/ui_mod_shrink";
        [EventRef] public string modBunDestroyedEvent = "event:/player/gp_bun_destroyed";
        [EventRef] public string smokedDeathEvent = "event:/player/gp_smoked_death";
        [EventRef] public string blutwurstDeathEvent = "event:/player/gp_blutwurst_death";
        [EventRef] public string weisswurstDeathEvent = "event:/player/gp_weisswurst_death";
    }

    /// <summary>
    /// Inspector-serialized FMOD event paths for obstacles: loop events are handed out as
    /// instances, and hit events are fired once at a position.
    /// </summary>
    [Serializable]
    public class ObstacleAudio
    {
        [EventRef] public string sawLoopEvent = "event:/obstacle/gp_saw_loop";
        [EventRef] public string knifeLoopEvent = "event:/obstacle/gp_knife_loop";
        [EventRef] public string burnerLoopEvent = "event:/obstacle/gp_burner_loop";
        
        [EventRef] public string dicerHitEvent = "event:/obstacle/gp_dicer_hit";
        [EventRef] public string hammerHitEvent = "event:/obstacle/gp_hammer_hit";
        [EventRef] public string guillotineHitEvent = "event:/obstacle/gp_guillotine_hit";
    }

    public class AudioManager : Singleton<AudioManager>
    {
        [EventRef]
        public string bgmEvent = "event:/BGM";

        /// <summary>
        /// playStep alternates this between 0 and 1, so WaterStepAudio needs at least two clips.
        /// </summary>
        public int WaterStepIndex;
        public List<AudioClip> WaterStepAudio;
        public AudioClip DrownAudio;
        public PlayerAudio playerAudio;
        public ObstacleAudio obstacleAudio;
        public AudioSource uiError;

        /// <summary>
        /// Stored through Prefs; setting it does not change playback by itself, so ToggleMusic or
        /// StartMusic has to run afterwards.
        /// </summary>
        public static bool isMusicEnabled
        {
            get { return Prefs.GetBoolean(StringHelper.musicEnabled); }
            set { Prefs.SetBoolean(StringHelper.musicEnabled, value); }
        }

        /// <summary>
        /// Death and UI error sounds check it on each call; the VCA, bus and pool volumes follow it
        /// only after UpdateSoundVolume runs again.
        /// </summary>
        public static bool isSoundEnabled
        {
            get { return Prefs.GetBoolean(StringHelper.soundEffectsEnabled); }
            set { Prefs.SetBoolean(StringHelper.soundEffectsEnabled, value); }
        }

        /// <summary>
        /// Filled in Start; this one BGM instance is started, stopped and steered through its FMOD
        /// parameters.
        /// </summary>
        private EventInstance _music_player;
        private FMOD.Studio.VCA _music_volume_control;
        private FMOD.Studio.VCA _sfx_volume_control;
        private FMOD.Studio.Bus _obstacles_bus;
        private bool _updateVolumeRequired = false;

        /// <summary>
        /// Pool built by GenerateSources; PlaySound takes the first entry that is not playing.
        /// </summary>
        private List<AudioSource> _sfx_sources;

        public void PlayDrown()
        {
            PlaySound(DrownAudio);
        }

        /// <summary>
        /// A null clip is ignored; otherwise the clip plays once, without looping, on an idle
        /// pooled source.
        /// </summary>
        public void PlaySound(AudioClip clip)
        {
            if (clip == null) return;
            var source = FindFreeSource();
            source.loop = false;
            source.clip = clip;
            source.Play();
        }

        /// <summary>
        /// Applies the same enable flag to music playback and to all sound volumes.
        /// </summary>
        public void UpdateAudioPlayback(bool enable)
        {
            ToggleMusic(enable);
            UpdateSoundVolume(enable);
        }

        /// <summary>
        /// Only the enable argument sets the BGM VCA level to 1 or 0; isMusicEnabled is passed to
        /// the log but does not change the volume.
        /// </summary>
        public void UpdateMusicVolume(bool enable)
        {
            var volume = enable ? 1.0f : 0.0f;
            Log.VolumeRequest("Music", enable, isMusicEnabled, volume);
            
            _music_volume_control.setVolume(volume);
        }

        /// <summary>
        /// Music plays only when the caller enables it and the music preference is on; otherwise it
        /// stops at once without a fade.
        /// </summary>
        public void ToggleMusic(bool enable)
        {
            var music_on = enable && isMusicEnabled;
            if (music_on)
            {
                _music_player.start();
            }
            else
            {
                _music_player.stop(STOP_MODE.IMMEDIATE);
            }
        }

        public void UpdateSoundVolume(bool enable)
        {
            // The SFX VCA gets 1 only when audio is enabled, the sound preference is on and no
            // interstitial is showing; every other case gives 0.
            var soundVolume = !enable ? 0.0f : (isSoundEnabled ? 1.0f : 0.0f);
            soundVolume = Singleton<PSDKManager>.Instance.interstitialShowing ? 0f : soundVolume;
            _sfx_volume_control.setVolume(soundVolume);

            // The obstacle level passes the same checks, then takes its value from the game state:
            // 1 in game and 0.2 in any other state.
            var obstacleVolume = (!enable) ? 0.0f : (!isSoundEnabled ? 0.0f : CalculateObstacleAudio());
            obstacleVolume = Singleton<PSDKManager>.Instance.interstitialShowing ? 0f : obstacleVolume;
            _obstacles_bus.setVolume(obstacleVolume);
            
            // remove by the legacy added source
            AudioListener.volume = obstacleVolume;

            // The obstacle level also drives Unity's global listener volume and every pooled
            // source, so pooled clips such as water steps play at 0.2 outside gameplay.
            foreach (var source in _sfx_sources)
            {
                source.volume = obstacleVolume;
            }
        }

        /// <summary>
        /// Without a GameplayUI instance obstacles are silent; otherwise they play at full volume
        /// in game and at 0.2 in any other state.
        /// </summary>
        private static float CalculateObstacleAudio()
        {
            if (GameplayUI.Instance == null)
            {
                return 0.0f;
            }
            return GameplayUI.Instance.CurrentState == GameState.InGame ? 1.0f : 0.2f;
        }

        public void Start()
        {
            // Creating the instance does not start it; ToggleMusic or StartMusic does that.
            _music_player = RuntimeManager.CreateInstance(bgmEvent);
            _music_volume_control = RuntimeManager.GetVCA("vca:/BGM_VCA");
            _sfx_volume_control = RuntimeManager.GetVCA("vca:/SFX_VCA");
            _obstacles_bus = RuntimeManager.GetBus("bus:/GP/OBSTACLES");

            // The pool has to exist before UpdateSoundVolume below, which loops over it.
            GenerateSources();

            // init start music
            changeLoop(MusicTrackType.Play);
            // changeLoop has already reset mod to 0; clearing paused here makes the BGM begin on
            // the Play track with no modifier.
            changePaused(0);
            UpdateSoundVolume(true);

            // The BGM VCA starts at 0, so music stays silent until UpdateMusicVolume(true) is
            // called.
            UpdateMusicVolume(false);
            
            // Volume is recomputed at these transitions because the obstacle level depends on the
            // current game state; this line needs GameplayUI.Instance to exist when Start runs.
            GameplayUI.Instance.PlayStarting += (sender, args) => { UpdateSoundVolume(true); };
            GameplayUI.Instance.GameOverStarting += (sender, args) => { UpdateSoundVolume(true); };
        }

        private void GenerateSources()
        {
            // The 16 sources set how many pooled clips can overlap; loop and playOnAwake are off
            // so a source sounds only when PlaySound starts it.
            _sfx_sources = new List<AudioSource>();
            // one2ones
            for (int i = 0; i < 16; i++)
            {
                var source = gameObject.AddComponent<AudioSource>();
                source.loop = false;
                source.playOnAwake = false;
                _sfx_sources.Add(source);
            }
        }

        private AudioSource FindFreeSource()
        {
            return _sfx_sources.FirstOrDefault((element => !element.isPlaying));
        }

        /// <summary>
        /// The error sound bypasses FMOD and the pool, so only the sound preference decides whether
        /// it plays.
        /// </summary>
        public void playUIError()
        {
            if (uiError != null && isSoundEnabled)
            {
                uiError.PlayOneShot(uiError.clip);
            }
        }

        public void StartMusic()
        {
            // Music does not start while an interstitial is showing or while the music preference
            // is off.
            if (!Singleton<PSDKManager>.Instance.interstitialShowing && isMusicEnabled)
            {
                _music_player.start();
            }
        }

        /// <summary>
        /// Every loop change clears the mod parameter first, so a modifier never carries over to
        /// the new track.
        /// </summary>
        public void changeLoop(int loop)
        {
            changeMod(0);

            if (_music_player != null)
                _music_player.setParameterValue("loop", loop);
        }

        /// <summary>
        /// Passes the enum's integer value as the FMOD loop parameter.
        /// </summary>
        public void changeLoop(MusicTrackType track) { changeLoop((int) track); }

        public void changeMod(int mod)
        {
            if (_music_player != null)
                _music_player.setParameterValue("mod", mod);
        }

        public void changePaused(int paused)
        {
            if (_music_player != null)
                _music_player.setParameterValue("paused", paused);
        }

        public void playHighscore()
        {
            RuntimeManager.PlayOneShot(playerAudio.highscoreEvent);
        }

        public void playStep()
        {
            // Water Audio
            if (Singleton<Player>.Instance.OnWater)
            {
                // On water the two clips alternate through the pool (index 0, 1, 0, …) and the
                // FMOD step event is skipped.
                PlaySound(WaterStepAudio[WaterStepIndex]);
                WaterStepIndex = (WaterStepIndex + 1) % 2;
                return;
            }

            // Default
            RuntimeManager.PlayOneShot(playerAudio.stepEvent);
        }

        /// <summary>
        /// Every item type plays the same coin event.
        /// </summary>
        public void playGetItem(ItemType type)
        {
            RuntimeManager.PlayOneShot(playerAudio.coinEvent);
        }

        public void playBunDestroyed()
        {
            RuntimeManager.PlayOneShot(playerAudio.modBunDestroyedEvent);
        }

        /// <summary>
        /// Six sausage types share the three death lists in pairs; any other type plays nothing.
        /// </summary>
        public void playDeath(SausageType type)
        {
            switch (type)
            {
                case SausageType.Smoked:
                case SausageType.HoneyBun:
                    playSmokedDeath();
                    break;
                case SausageType.Blutwurst:
                case SausageType.FireBoots:
                    playBlutwurstDeath();
                    break;
                case SausageType.Weisswurst:
                case SausageType.GillFin:
                    playWeisswurstDeath();
                    break;
            }
        }

        private void playSmokedDeath()
        {
            // Plays one source picked at random from the list, using its own clip, and only when
            // the sound preference is on.
            if (playerAudio.smokedDeathList != null && playerAudio.smokedDeathList.Length > 0 && isSoundEnabled)
            {
                var audio = playerAudio.smokedDeathList[BetterRandom.between(0, playerAudio.smokedDeathList.Length - 1)];
                if (audio != null)
                {
                    audio.PlayOneShot(audio.clip);
                }
            }
        }

        private void playWeisswurstDeath()
        {
            if (playerAudio.weisswurstDeathList != null && playerAudio.weisswurstDeathList.Length > 0 && isSoundEnabled)
            {
                var audio = playerAudio.weisswurstDeathList[BetterRandom.between(0, playerAudio.weisswurstDeathList.Length - 1)];
                if (audio != null)
                {
                    audio.PlayOneShot(audio.clip);
                }
            }
        }

        private void playBlutwurstDeath()
        {
            if (playerAudio.blutwurstDeathList != null && playerAudio.blutwurstDeathList.Length > 0 && isSoundEnabled)
            {
                var audio = playerAudio.blutwurstDeathList[BetterRandom.between(0, playerAudio.blutwurstDeathList.Length - 1)];
                if (audio != null)
                {
                    audio.PlayOneShot(audio.clip);
                }
            }
        }

        /// <summary>
        /// Returns a new loop instance that is not started; nothing here starts, stops or releases
        /// it, so the caller handles that.
        /// </summary>
        public EventInstance createSawLoop(Transform trans)
        {
            return RuntimeManager.CreateInstance(obstacleAudio.sawLoopEvent);
        }
        
        public EventInstance createKnifeLoop(Transform trans)
        {
            return RuntimeManager.CreateInstance(obstacleAudio.knifeLoopEvent);
        }
        
        public EventInstance createBurnerLoop(Transform trans)
        {
            return RuntimeManager.CreateInstance(obstacleAudio.burnerLoopEvent);
        }

        /// <summary>
        /// Fires a one-shot at the given position so FMOD can place it in 3D.
        /// </summary>
        public void playDicerHit(Vector3 position)
        {
            RuntimeManager.PlayOneShot(obstacleAudio.dicerHitEvent, position);
        }

        public void playHammerHit(Vector3 position)
        {
            RuntimeManager.PlayOneShot(obstacleAudio.hammerHitEvent, position);
        }

        public void playGuillotineHit(Vector3 position)
        {
            RuntimeManager.PlayOneShot(obstacleAudio.guillotineHitEvent, position);
        }
    }

}
