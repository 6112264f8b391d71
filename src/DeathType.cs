/*
 * Enumerates death kinds, numbered from Burned at 0 to Blistered at 10.
 */
using UnityEngine;

public enum DeathType
{
    Burned,
    Diced,
    Sawed,
    Sliced,
    Squashed,
    Hooked,
    Sliced3,
    Drown,
    WaterStream,
    Frozen,
    Blistered
}
