using System;

namespace SausageRun.Data
{
    /// <summary>
    /// One skin of the shop: its name, icons per sausage, splatter tint and how it is unlocked.
    /// SkinPrice is the coin cost and matters only for coin skins.
    /// </summary>
    [Serializable]
    public class SkinInformation
    {
        public SkinType Type;
        public GameText Name;
        public SkinIconPack IconPack;
        public SkinSplatterColorPack SplatterColor;
        public SkinPriceType PriceType;
        public int SkinPrice;

        public bool IsCoinBased { get { return PriceType == SkinPriceType.Coins; } }
        public bool IsAchievementBased { get { return PriceType == SkinPriceType.Achievement; } }
        public bool IsIAP { get { return PriceType == SkinPriceType.IAP; } }
    }
}
