/*
 * Serializable data for extra icons on a sausage frame, and for obstacle immunities paired with a
 * sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Data
{
    #region BASE_DATA
    [Serializable]
    public class SausageFrameExtraIcon
    {
        public GameObject NormalIcon;
        public GameObject LockedIcon;

        public List<SausageType> SausageRefs;

        /// <summary>
        /// Returns NormalIcon when available is true, otherwise LockedIcon.
        /// </summary>
        public GameObject Get(bool available)
        {
            return available
                ? NormalIcon
                : LockedIcon;
        }
    }

    [Serializable]
    public class SausageImmunity
    {
        public ObstacleType Obstacle;
        public AudioClip SoundEffect;
    }

    #endregion
}
