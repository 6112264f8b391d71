using System;
using System.Security.Cryptography;
using UnityEngine;

public static class BetterRandom{

    // instance of a standard cryptography base random number generator
    private static readonly RNGCryptoServiceProvider _generator = new RNGCryptoServiceProvider();

    /// Returns the next pseudorandom, uniformly distributed signed
    /// integer value that is within a specified range using a security based
    /// RNG algorithm. Additionally this provides a much better "random" number
    /// and one that is much more different for the same parameters than the standard
    /// Random.Next(int, int) does.
    /// @param minimumValue The inclusive lower bound of the random number returned.
    /// @param maximumValue The inclusive upper bound of the random number returned.
    /// maximumValue must be greater than or equal to minimumValue.
    public static int between(int minimumValue, int maximumValue)
    {
        // grab four random bytes, so ranges far wider than 256 values are covered
        byte[] randomNumber = new byte[4];
        _generator.GetBytes(randomNumber);
        double randomValue = BitConverter.ToUInt32(randomNumber, 0);

        // We are using Math.Max, and subtracting 0.00000000001,
        // to ensure "multiplier" will always be between 0.0 and .99999999999
        // Otherwise, it's possible for it to be "1", which causes problems in our rounding.
        double multiplier = Math.Max(0, (randomValue / uint.MaxValue) - 0.00000000001d);

        // We need to add one to the range, to allow for the rounding done with Math.Floor
        int range = maximumValue - minimumValue + 1;

        double randomValueInRange = Math.Floor(multiplier * range);

        return (int)(minimumValue + randomValueInRange);
    }
}
