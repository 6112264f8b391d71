// Stand-in for the UnbiasedTime plugin (a clock the device's time setting cannot cheat): here the system clock.
using System;

public class UnbiasedTime
{
    private static readonly UnbiasedTime instance = new UnbiasedTime();

    public static UnbiasedTime Instance
    {
        get { return instance; }
    }

    public bool TimeSet
    {
        get { return true; }
    }

    public DateTime UtcNow()
    {
        return DateTime.UtcNow;
    }
}
