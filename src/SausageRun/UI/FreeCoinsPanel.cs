using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.UI
{
    /// <summary>
    /// The gift box panel; CoinGiftManager opens it with the coins inside and handles its buttons.
    /// </summary>
    public class FreeCoinsPanel : MonoBehaviour
    {
        public Text label;

        public void activate(int coins)
        {
            label.text = string.Format("+{0}", coins);
            gameObject.SetActiveCustom(true);
        }
    }
}
