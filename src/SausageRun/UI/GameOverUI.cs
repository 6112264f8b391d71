/*
 * Game-over window: the try-again and home taps close the window before handing the choice to
 * GameplayUI. The back button behaves as a home tap and is reported as handled.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using SausageRun;
using SausageRun.PopUps;

namespace SausageRun.UI
{
    public class GameOverUI : BaseWindow
    {
        public void OnTapTryAgain()
        {
            closeWindow();
            GameplayUI.Instance.ReplayLevelButtonClicked();
        }

        public void OnTapHome ()
        {
            closeWindow();
            GameplayUI.Instance.HomeButtonClicked();
        }

        public override bool HandleBackButton()
        {
            OnTapHome();
            return true;
        }
    }
}
