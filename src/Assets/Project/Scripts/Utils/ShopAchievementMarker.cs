using SausageRun;
using UnityEngine;

namespace Assets.Project.Scripts.Utils
{
    /// <summary>
    /// Remembers that a skin won by an achievement waits unseen in the skin shop, and shows the
    /// marker on the shop button while it does.
    /// </summary>
    public static class ShopAchievementMarker
    {
        private const string Key = "shop_achievement_marker";

        public static bool Activate(MainMenu menu)
        {
            bool marked = PlayerPrefs.GetInt(Key, 0) == 1;
            menu.shopAchievementMarker.SetActiveCustom(marked);
            return marked;
        }

        public static void Set(bool value)
        {
            PlayerPrefs.SetInt(Key, value ? 1 : 0);
        }
    }
}
