/*
 * Serializable UI timings: the button-state update interval and the UI move duration.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable] 
    public class UISettings
    {
        public float switchButtonStateUpdateTime = 0.4f;   
        public float moveUITime = 0.3f; 
    }
}
