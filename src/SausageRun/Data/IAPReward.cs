/*
 * Serializable reward bundle: coins, no-ads and double-coin flags, plus lists of skins and
 * sausages.
 */
using System.Collections.Generic;

namespace SausageRun.Data
{
    [System.Serializable]
    public class IAPReward
    {
        public int Coins;
        public bool NoAds = false;
        public bool DoubleCoins = false;
        public List<SkinType> Skins;
        public List<SausageType> Sausages;
    }
}
