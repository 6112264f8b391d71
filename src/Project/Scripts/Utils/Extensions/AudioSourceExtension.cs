/*
 * Extension methods that let any AudioSource be played, stopped, and have its volume read or set
 * as method calls, each passing straight through to the component.
 */
using UnityEngine;

namespace Project.Scripts.Utils.Extensions
{
    public static class AudioSourceExtension
    {
        public static void PlaySound(this AudioSource source)
        {
            source.Play();
        }

        public static void StopPlaying(this AudioSource source)
        {
            source.Stop();
        }

        public static float GetVolume(this AudioSource source)
        {
            return source.volume;
        }

        public static void SetVolume(this AudioSource source, float volume)
        {
            source.volume = volume;
        }
    }
}
