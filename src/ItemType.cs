/// <summary>
/// None is -1, so Coin is 0 and Invalid is 7.
/// </summary>
public enum ItemType
{
    None = -1,
    Coin,
    CoinSpecial,
    Bun,
    Fridge,
    Enlarge,
    Shrink,
    Milk,
    Invalid
}
