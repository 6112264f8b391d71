using System;
using UnityEngine.UI;

namespace SausageRun
{
    /// <summary>
    /// The coin shop window with its coin counter and buy buttons.
    /// </summary>
    [Serializable]
    public class CoinShop
    {
        public CoinShopUI window;
        public Text coins;
        public Button smallCoins;
        public Button bigCoins;
        public Button noAds;
        public Button rvFreeCoins;
        public Button rvFreeCoinsIcon;
        public Button piggyBank;
    }
}
