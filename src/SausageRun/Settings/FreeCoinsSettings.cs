/*
 * Inspector values for free coins: a move duration and an hours-between interval.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable] 
    public class FreeCoinsSettings
    {
        public float moveTime = 0.3f;
        
        public float hoursInBetween = 6;
        
    }
}
