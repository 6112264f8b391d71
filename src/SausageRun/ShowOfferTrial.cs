using SausageRun.Settings;
using UnityEngine;

namespace SausageRun
{
    public static class ShowOfferTrial
    {
        /// <summary>
        /// Every trialCooldown-th replay offers a random coin skin not yet owned for one run.
        /// Returns true when the offer is shown; play then starts from the trial's buttons.
        /// </summary>
        public static bool Perform(GameplayUI controller)
        {
            ItemManager.trialCooldown++;
            if (ItemManager.trialCooldown < GameSettings.Instance.trialCooldown)
            {
                return false;
            }
            SkinType[] locked = ItemManager.getCoinBasedLockedSkins();
            if (locked.Length == 0)
            {
                return false;
            }
            ItemManager.trialCooldown = 0;
            ItemManager.trialCount++;
            ItemManager.TrialSkin = locked[Random.Range(0, locked.Length)];
            controller.offerTrial();
            SwitchButtonState.Activate(controller.mainMenu.closeTrialButton);
            return true;
        }
    }
}
