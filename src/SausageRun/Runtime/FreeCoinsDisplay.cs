using System;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.Runtime
{
    /// <summary>
    /// The menu's free coins corner: the gift button once the cooldown is over, the time left
    /// until then, and the coin shop icon.
    /// </summary>
    public class FreeCoinsDisplay : MonoBehaviour
    {
        public static FreeCoinsDisplay Instance { get; private set; }

        public GameObject giftButton;
        public GameObject timer;
        public Text timerText;
        public GameObject shopIcon;

        private void Awake()
        {
            Instance = this;
        }

        public void Show()
        {
            SwitchButtonState.Activate(gameObject);
            Refresh();
        }

        public void Hide()
        {
            SwitchButtonState.Deactivate(gameObject);
        }

        public void ShowShopIcon()
        {
            SwitchButtonState.Activate(shopIcon);
        }

        public void HideShopIcon()
        {
            SwitchButtonState.Deactivate(shopIcon);
        }

        private void Update()
        {
            Refresh();
        }

        /// <summary>
        /// The first gift needs no wait; later ones wait for GameplayUI.FreeCoinsCooldown.
        /// </summary>
        private void Refresh()
        {
            TimeSpan left = GameplayUI.Instance.FreeCoinsCooldown - UnbiasedTime.Instance.UtcNow();
            bool ready = UserState.firstPlay || left.TotalSeconds <= 0;
            giftButton.SetActiveCustom(ready);
            timer.SetActiveCustom(!ready);
            if (!ready)
            {
                timerText.text = StringHelper.GenerateTimeMask(left);
            }
        }
    }
}
