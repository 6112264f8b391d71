using SausageRun;
using SausuageRun.Data;
using UnityEngine;

namespace SausageRun.Data
{
    /// <summary>
    /// Pairs a store product with a duration and the reward it grants.
    /// </summary>
    [System.Serializable]
    public class TimedIAP
    {
        public IAP IAP;

        public int Duration;

        public IAPReward reward;
    }
}
