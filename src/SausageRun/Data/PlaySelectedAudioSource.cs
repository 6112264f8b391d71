/*
 * Plays the AudioSource at the given index in Sources; an out-of-range index throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Data
{
    public class PlaySelectedAudioSource : MonoBehaviour
    {
        public List<AudioSource> Sources;

        public void TriggerSelectedSource(int target)
        {
            Sources[target].Play();
        }
    }
}
