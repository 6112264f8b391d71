using SausageRun.Settings;
using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// Shows and hides menu buttons by scale: a hidden button has scale 0, and Deactivate also
    /// turns it off once it has shrunk.
    /// </summary>
    public static class SwitchButtonState
    {
        private static float UpdateTime
        {
            get { return GameSettings.Instance.UISettings.switchButtonStateUpdateTime; }
        }

        /// <summary>
        /// Any tween still running on the button is cancelled first, so a pending Deactivate cannot
        /// turn it off after it was shown again.
        /// </summary>
        public static void Activate(GameObject button)
        {
            LeanTween.cancel(button);
            button.SetActiveCustom(true);
            LeanTween.scale(button, Vector3.one, UpdateTime).setEaseOutBack();
        }

        public static void ForceActivate(GameObject button)
        {
            LeanTween.cancel(button);
            button.SetActiveCustom(true);
            button.transform.localScale = Vector3.one;
        }

        public static void Deactivate(GameObject button)
        {
            LeanTween.cancel(button);
            LeanTween.scale(button, Vector3.zero, UpdateTime).setOnComplete(() => button.SetActiveCustom(false));
        }

        /// <summary>
        /// The timed offer's button wins over the piggy bank's, which shows only on the main menu.
        /// </summary>
        public static void ActivateOfferButtons(GameplayUI controller)
        {
            TimedOfferManager offers = TimedOfferManager.Instance;
            if (offers.HasActiveOffer)
            {
                offers.Button.Show();
            }
            else
            {
                PiggyBankManager.Instance.AttemptShowButton();
            }
        }

        /// <summary>
        /// A run that set the best score offers to share the new best instead of the plain score.
        /// </summary>
        public static void ActivateShare(GameplayUI controller)
        {
            int score = Mathf.RoundToInt(UserState.score);
            bool newBest = score > 0 && score == UserState.bestScore;
            if (newBest)
            {
                controller.gameOver.shareButton.SetActiveCustom(false);
                Activate(controller.gameOver.shareBestButton);
            }
            else
            {
                controller.gameOver.shareBestButton.SetActiveCustom(false);
                Activate(controller.gameOver.shareButton);
            }
        }

        public static void ActivateAchievementButton(GameplayUI controller)
        {
            Activate(controller.gameOver.achievementButton);
        }
    }
}
