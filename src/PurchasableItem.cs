/// <summary>
/// None is -1, so CoinsSmall is 0 and AdRemover is 2.
/// </summary>
public enum PurchasableItem
{
    None = -1,
    CoinsSmall,
    CoinsLarge,
    AdRemover
}
