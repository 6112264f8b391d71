/*
 * Inspector values for the piggy bank: the menu button's shown position and its move duration.
 */
using System;
using UnityEngine;

namespace SausageRun.Settings
{
    [Serializable] 
    public class PiggyBankSettings
    {
        public Vector3 menuButtonShowTarget = new Vector3(0, -3.81f, 0);
        public float moveTime = 0.3f;
    }
}
