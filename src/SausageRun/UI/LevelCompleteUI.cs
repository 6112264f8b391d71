/*
 * Level completion windows. LastLevelCompleteUI offers only a home action, while LevelCompleteUI
 * offers next level and home, and each action closes the window before calling GameplayUI. Only
 * LevelCompleteUI maps the back button to home.
 */
using UnityEngine;
using UnityEngine.UI;
using SausageRun;

namespace SausageRun.UI
{
    public class LastLevelCompleteUI : BaseWindow
    {
        public void OnTapHome()
        {
            closeWindow();
            GameplayUI.Instance.HomeButtonClicked();
        }
    }
    
    public class LevelCompleteUI : BaseWindow
    {
        public void OnTapNext()
        {
            closeWindow();
            GameplayUI.Instance.PlayNextLevelButtonClicked();
        }

        public void OnTapHome()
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
