/*
 * Serializable player tuning that holds one speed-increase value, 0.04 by default.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable]
    public class PlayerSettings
    {
        public float speedIncreaseMode = 0.04f;
    }
}
