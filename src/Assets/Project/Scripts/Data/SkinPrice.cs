/*
 * Holds an immutable skin price that is a coin amount, an achievement unlock or an in-app
 * purchase. New decodes the price type from a single int.
 */
using System;
using SausageRun.Data;

namespace Assets.Project.Scripts.Data
{
    [Serializable]
    public struct SkinPrice
    {
        public readonly SkinType Skin;
        public readonly SkinPriceType Type;
        public readonly int Target;
        
        public SkinPrice(SkinType skin, SkinPriceType type, int target)
        {
            Skin = skin;
            Type = type;
            Target = target;
        }
        
        public static SkinPrice New(SkinType skin, int value)
        {
            // A value of 0 or more is a coin price, -1 means an achievement and any other negative
            // value means IAP, so New(skin, 0) gives a coin-based price of zero.
            if (value >= 0) return Coins(skin, value);
            if (value == (-1)) return Achievement(skin);
            return IAP(skin);
        }
        
        public static SkinPrice IAP(SkinType skin)
        {
            // -2 marks IAP in Target, matching the values New decodes.
            return new SkinPrice(skin, SkinPriceType.IAP, -2);
        }
        
        public static SkinPrice Coins(SkinType skin, int value)
        {
            return new SkinPrice(skin, SkinPriceType.Coins, value);
        }
        
        public static SkinPrice Achievement(SkinType skin)
        {
            return new SkinPrice(skin, SkinPriceType.Achievement, -1);
        }

        public bool IsCoinBased { get { return Type == SkinPriceType.Coins; } }
        public bool IsAchievementBased { get { return Type == SkinPriceType.Achievement; } }

        public int GetCostInCoins()
        {
            // Throws for achievement and IAP prices, whose Target holds the -1 or -2 marker and
            // not a cost.
            if (Type != SkinPriceType.Coins)
            {
                throw new NotImplementedException(Skin + "::given skin is not coin based");
            }
            return Target;
        }
    }
}
