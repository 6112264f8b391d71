namespace SausageRun
{
    /// <summary>
    /// Saved by value. HoneyBun, GillFin and FireBoots are variants of Smoked, Weisswurst and
    /// Blutwurst.
    /// </summary>
    public enum SausageType
    {
        None = -1,
        Smoked,
        Weisswurst,
        Blutwurst,
        HoneyBun,
        GillFin,
        FireBoots
    }
}
