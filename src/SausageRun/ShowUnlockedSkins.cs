using System.Collections.Generic;
using Assets.Project.Scripts.Data;
using SausageRun.ShopComponents;

namespace SausageRun
{
    public static class ShowUnlockedSkins
    {
        /// <summary>
        /// True when the last Perform showed at least one popup.
        /// </summary>
        public static bool HadPopups;

        /// <summary>
        /// Unlocks the skins whose achievement was reached and shows them one popup at a time.
        /// </summary>
        public static IEnumerator<float> Perform(GameplayUI controller)
        {
            HadPopups = false;
            List<SkinType> unlocked = SkinAchievementData.GetUnlockedNowList();
            foreach (SkinType skin in unlocked)
            {
                HadPopups = true;
                controller.ui.AchievementUnlocked.Show(SkinShop.Instance.FindFrame(skin));
                while (controller.ui.AchievementUnlocked.gameObject.activeSelf)
                {
                    yield return 0f;
                }
            }
        }
    }
}
