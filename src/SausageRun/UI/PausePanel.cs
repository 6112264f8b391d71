using UnityEngine;

namespace SausageRun.UI
{
    /// <summary>
    /// Stops time while open; resuming closes it and plays the 3-2-1 countdown, which restarts
    /// time at its end.
    /// </summary>
    public class PausePanel : BaseWindow
    {
        public override void openWindow(float delay)
        {
            Time.timeScale = 0f;
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.changePaused(1);
            }
            base.openWindow(delay);
        }

        public void Resume()
        {
            closeWindow();
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.changePaused(0);
            }
            GameplayUI.Instance.playCountdown(0f);
        }

        public override bool HandleBackButton()
        {
            Resume();
            return true;
        }
    }
}
