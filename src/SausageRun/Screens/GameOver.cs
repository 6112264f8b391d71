using System;
using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// The buttons shown after an endless run ends.
    /// </summary>
    [Serializable]
    public class GameOver
    {
        public GameObject rewardVideoButton;
        public GameObject playAgainButton;
        public GameObject levelsButton;
        public GameObject shareButton;
        public GameObject shareBestButton;
        public GameObject achievementButton;
        public GameObject nativeCampaignDisplay;

        /// <summary>
        /// Only the achievements button belongs to the menu too; the others wait for a game over.
        /// </summary>
        public void Initialize()
        {
            rewardVideoButton.SetActiveCustom(false);
            playAgainButton.SetActiveCustom(false);
            levelsButton.SetActiveCustom(false);
            shareButton.SetActiveCustom(false);
            shareBestButton.SetActiveCustom(false);
            SwitchButtonState.ForceActivate(achievementButton);
        }
    }
}
