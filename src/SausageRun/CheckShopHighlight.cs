/*
 * Reports whether the shop should be highlighted because the player can afford something not yet
 * owned. Sausages are checked first, then skins, and the first affordable item ends the search.
 */
using SausageRun.Data;

namespace SausageRun
{
    public static class CheckShopHighlight
    {
        public static bool Perform()
        {
            return ForSausages() || ForSkins();
        }

        public static bool ForSausages()
        {
            // Owned sausages are skipped; any unowned sausage whose price is at most the coin
            // balance returns true.
            for (int i = 0; i < ItemManager.playerList.Length; i++)
            {
                SausageType type = ItemManager.playerList[i];
                if (ItemManager.isAvailable(type))
                {
                    continue;
                }
                if (UserState.CanAfford(type))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ForSkins()
        {
            var skinList = SkinData.Instance.SkinList;
            foreach (var skin in skinList)
            {
                SkinType type = skin.Type;
                if (ItemManager.isAvailable(type))
                {
                    continue;
                }
                // Only coin skins are bought with coins, so the others never light the highlight.
                if (skin.IsAchievementBased || skin.IsIAP)
                {
                    continue;
                }
                // A skin priced exactly at the coin balance counts as affordable, so it lights the
                // highlight.
                if (skin.SkinPrice > UserState.coins)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
