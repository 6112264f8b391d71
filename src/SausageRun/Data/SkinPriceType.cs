/*
 * How a skin unlocks; SkinInformation's Is... properties test this value.
 */
namespace SausageRun.Data
{
    public enum SkinPriceType
    {
        Coins,
        Achievement,
        IAP
    }
}
