/*
 * Keeps per-sausage settings and water speed factors in a ScriptableObject that is loaded lazily
 * from Resources at Data/SausageData. Static accessors read the cached asset.
 */
using System.Collections.Generic;
using System.Linq;
using SausuageRun.Data;
using UnityEngine;

namespace SausageRun.Data
{
    public class SausageData : ScriptableObject
    {
        private static SausageData _instance;
        public static SausageData Instance
        {
            get
            {
                return GetInstance();
            }
        }

        public GameText SausageSuffix;

        public List<SausageInformation> SausageList;

        public float SinkWalkSpeedFactor;
        public float SinkRunSpeedFactor;
        public float CameraZoomOutFactor;
        public float MaxZoomOutPercentage;

        /// <summary>
        /// Picks the run factor when is_running is true and the walk factor otherwise. It goes
        /// through Instance, so it loads the asset if needed.
        /// </summary>
        public static float GetOnWaterSpeed(bool is_running)
        {
            return is_running ? Instance.SinkRunSpeedFactor : Instance.SinkWalkSpeedFactor;
        }
        private static SausageData GetInstance()
        {
            if (_instance != null)
                return _instance;

            _instance = Resources.Load<SausageData>("Data/SausageData");

            return _instance;
        }

        /// <summary>
        /// Returns the first entry whose Type matches, or null when none does. Later entries with a
        /// duplicate type are never returned.
        /// </summary>
        public SausageInformation GetInfo(SausageType type)
        {
            return SausageList.FirstOrDefault(element => element.Type == type);
        }

    }
}
