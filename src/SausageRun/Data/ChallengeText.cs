/*
 * Serializable record pairing a string identifier with its GameText content.
 */
using UnityEngine;

namespace SausageRun.Data
{
    [System.Serializable]
    public class ChallengeText
    {
        public string id;
        public GameText text;
    }
}
