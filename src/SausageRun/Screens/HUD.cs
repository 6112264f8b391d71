/*
 * Bundles the play overlay's texts, animators and buttons as one serializable group. Initialize
 * resets the group for the menu and places the score frame where MoveUI.ShowScore later animates
 * it from.
 */
using System;
using SausageRun.Popups;
using SausageRun.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun
{
    /// <summary>
    /// The in-play overlay: coins, score, countdown and the buttons around them.
    /// </summary>
    [Serializable]
    public class HUD
    {
        public Text coinsText;
        public Text scoreText;
        public Text bestScoreText;
        public Text countdown;
        public GameObject InterstitialTap;
        public GameObject bestScoreStar;
        public GameObject bestScoreLabel;
        public GameObject MenuButton;
        public GameObject MainMenuDisplay;
        public Animator coinsAnimator;
        public Animator scoreAnimator;
        public LevelProgressBar levelFrame;
        public RectTransform scoreFrame;
        public Button coinsButton;
        public AchievementsPopup AchievementsPopup;
        public PauseButton pauseButton;

        /// <summary>
        /// The menu's HUD: coins and the menu button; score, level and countdown hidden.
        /// </summary>
        public void Initialize()
        {
            coinsText.text = string.Format(StringHelper.simple, UserState.coins);
            // Cleared as well as hidden, so leftover countdown text does not show when the object
            // is activated again.
            countdown.text = string.Empty;
            countdown.gameObject.SetActiveCustom(false);
            InterstitialTap.SetActiveCustom(false);
            bestScoreStar.SetActiveCustom(false);
            bestScoreLabel.SetActiveCustom(false);
            MainMenuDisplay.SetActiveCustom(false);
            AchievementsPopup.gameObject.SetActiveCustom(false);
            levelFrame.gameObject.SetActiveCustom(false);
            scoreFrame.gameObject.SetActiveCustom(false);
            // Parks the frame 380 units above its resting point at (0, 0). MoveUI.ShowScore tweens
            // it back to zero, so changing this value changes the slide distance.
            scoreFrame.anchoredPosition = new Vector2(0f, 380f);
            coinsButton.interactable = true;
            SwitchButtonState.ForceActivate(MenuButton);
        }
    }
}
