using System;
using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// The main menu's buttons, the shop buttons and the trial offer.
    /// </summary>
    [Serializable]
    public class MainMenu
    {
        public GameObject playButton;
        public GameObject levelsHolder;
        public GameObject levelsButton;
        public GameObject survivalButtonHolder;
        public GameObject logo;
        public GameObject SkinShopButton;
        public GameObject SausageShopButton;
        public GameObject ThemeShopButton;
        public Animator SkinShopButtonAnimator;
        public Animator SausageShopButtonAnimator;
        /// <summary>
        /// Marker on the skin shop button for a skin won by an achievement and not yet seen.
        /// </summary>
        public GameObject shopAchievementMarker;

        [Header("Trial")]
        public GameObject trialParticles;
        public GameObject trialButton;
        public GameObject closeTrialButton;
        public GameObject trialName;
        public GameObject trialSkin;

        public void Initialize()
        {
            logo.SetActiveCustom(true);
            logo.transform.localScale = Vector3.one;
            trialParticles.SetActiveCustom(false);
            trialButton.SetActiveCustom(false);
            closeTrialButton.SetActiveCustom(false);
            trialName.SetActiveCustom(false);
            SwitchButtonState.ForceActivate(SkinShopButton);
            SwitchButtonState.ForceActivate(SausageShopButton);
            SwitchButtonState.ForceActivate(ThemeShopButton);
        }
    }
}
