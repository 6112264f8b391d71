using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pickup on the track. The player reads its type on touch; coins are Coin and CoinSpecial,
/// the rest are the power-ups in modifierList.
/// </summary>
public class Item : MonoBehaviour
{
    public static readonly IEnumerable<ItemType> modifierList = new ItemType[] { ItemType.Bun, ItemType.Fridge, ItemType.Enlarge, ItemType.Shrink };

    public ItemType type;
}
