namespace SausageRun
{
    /// <summary>
    /// The locations are 0..2: pools are built per location by value.
    /// </summary>
    public enum ThemeType
    {
        None = -1,
        Kitchen,
        Beach,
        Garden
    }
}
