namespace SausageRun
{
    /// <summary>
    /// Contiguous from 0: statistics size arrays by the name count and index them by value.
    /// Names go into pref keys.
    /// </summary>
    public enum ObstacleType
    {
        None = -1,
        Guillotine,
        DoubleGuillotine,
        TripleGuillotine,
        Slicer,
        VerticalSaw,
        InvertedVerticalSaw,
        Dicer,
        DoubleVerticalSaw,
        InvertedDoubleVerticalSaw,
        Burner,
        DoubleBurner,
        TripleBurner,
        Hammer,
        RotatingKnives,
        Hook,
        Cat,
        Sink,
        Sink3,
        Sink4,
        Sink5,
        Sink6
    }
}
