/*
 * Holds the references to the game's popups, dialogs, fade image and loading indicator as one
 * serializable group. Initialize deactivates five of them: the fade, the loading indicator, the
 * tutorial parent, the achievement-unlocked popup and the free coins panel. The other dialogs keep
 * whatever active state the scene gave them.
 */
using System;
using Assets.Project.Scripts.Utils.UI;
using SausageRun.ShopComponents;
using SausageRun.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun
{
    /// <summary>
    /// The dialogs and overlays drawn above the menu and the HUD.
    /// </summary>
    [Serializable]
    public class ForegroundUI
    {
        public CoinShop coinShop;
        public PausePanel pausePanel;
        public SettingsUI settings;
        public ContinueUI continueUI;
        public GameOverUI levelGameoverDialog;
        public LevelCompleteUI levelCompleteDialog;
        public LastLevelCompleteUI lastLevelDialog;
        public LevelNavigation levelSelectionPanel;
        public AirplaneModeWarning airplaneModeDialog;
        public ConnectionErrorDialog connectionErrorDialog;
        public ChallengeSkinUnlockedPopup AchievementUnlocked;
        public Image fade;
        public GameObject loadingIndicator;
        public WarningDialog warningDialog;
        public ShopDialog shopDialog;
        public TrailOverCoins trialOverDialog;
        public RateUsDialog rateUsDialog;
        public FreeCoinsPanel freeCoinsPanel;
        public Tutorial tutorial;

        /// <summary>
        /// Starts with every overlay hidden; the windows open themselves.
        /// </summary>
        public void Initialize()
        {
            fade.gameObject.SetActiveCustom(false);
            loadingIndicator.SetActiveCustom(false);
            // The tutorial is hidden through its parent object, so its whole hierarchy goes
            // inactive, not just one child.
            tutorial.parent.SetActiveCustom(false);
            AchievementUnlocked.gameObject.SetActiveCustom(false);
            freeCoinsPanel.gameObject.SetActiveCustom(false);
        }
    }
}
