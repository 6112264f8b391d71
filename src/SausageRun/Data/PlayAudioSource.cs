/*
 * Plays its single assigned AudioSource whenever TriggerSound is invoked.
 */
using UnityEngine;

namespace SausageRun.Data
{
    public class PlayAudioSource : MonoBehaviour
    {
        public AudioSource Source;

        public void TriggerSound()
        {
            Source.Play();
        }
    }
}
