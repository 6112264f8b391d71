/*
 * Inspector-tunable camera values: damping time, aspect ratio, initial zoom and an in-game offset.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable]
    public class CameraSettings
    {
        public float dampTime = 0.26f;

        public float aspectRatio = 12;
        
        public float initialZoom = 12;

        public float InGameOffset = 9;
    }
}
