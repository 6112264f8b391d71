/*
 * Unlocks each of the three bunny skins whose achievement data reports it unlocked. It then stores
 * a finished flag in PlayerPrefs.
 */
using Assets.Project.Scripts.Data;
using SausageRun;
using UnityEngine;

namespace Assets.Project.Scripts.Utils
{
    public static class WorldEvents
    {
        static WorldEvents()
        {
        }

        public static void CheckAchievedSkins()
        {
            SkinType[] skins =
            {
                SkinType.BlueBunny,
                SkinType.RedBunny,
                SkinType.GoldenBunny
            };

            // Each skin is checked on its own, so a locked one does not stop the others from
            // unlocking.
            foreach (var skin in skins)
            {
                var isUnlocked = SkinAchievementData.CheckUnlocked(skin);
                if(isUnlocked) ItemManager.unlockEaster(skin);
            }
            
            // The flag is written even when no skin unlocked.
            PlayerPrefs.SetInt("easterFinished", 1);
            PlayerPrefs.Save();
        }
    }
}
