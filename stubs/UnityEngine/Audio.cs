// Stand-in for UnityEngine audio (engine): sources keep their settings and play silently for the clip's length.
#pragma warning disable CA2255 // the stand-ins hook into EngineHost when the assembly loads
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; set by whoever makes the clip, as no sound data is read.
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float playStart;
        private float oneShotEnd = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // Audio runs on the unscaled clock; a clip that does not loop ends after its length.
        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                if (playing && clip != null && (loop || now - playStart <= clip.length))
                    return true;
                return now <= oneShotEnd;
            }
        }

        public void Play()
        {
            playing = clip != null;
            playStart = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                oneShotEnd = Time.unscaledTime + clip.length;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineHost.Resetting += () => volume = 1f;
        }
    }
}
