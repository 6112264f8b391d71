/*
 * A serializable record for one sausage, holding its cost, starting items, immunities and speed
 * limits, and kept in SausageData's list.
 */
using System.Collections.Generic;
using SausageRun;
using SausageRun.Data;
using UnityEngine;

namespace SausuageRun.Data
{
    [System.Serializable]
    public class SausageInformation
    {
        public SausageType Type;
        public GameText DisplayName;
        public GameText Description;

        public int Cost;
        public bool HideSausageIcon;
        public bool StartWithBun;
        public bool StartWithBoots;
        public bool StartWithFlippers;

        public List<SausageImmunity> ImmunityList;
        public float WalkSpeedStart = 6f;
        public float RunSpeedStart = 26f;
        public float WalkSpeedMax = 30f;
        public float RunSpeedMax = 80f;

        /// <summary>
        /// Builds the key as "player_" followed by the lower-cased English display name. Two
        /// entries with the same English name therefore get the same key.
        /// </summary>
        public string GenerateKey()
        {
            return $"player_{DisplayName.English.ToLower()}";
        }
    }
}
