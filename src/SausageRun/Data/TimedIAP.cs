/*
 * Partial class data holding a Duration value and an IAPReward.
 */
using SausageRun;
using SausuageRun.Data;
using UnityEngine;

namespace SausageRun.Data
{
    public partial class TimedIAP
    {
        public int Duration;

        public IAPReward reward;
    }
}
