namespace SausageRun
{
    /// <summary>
    /// The colours are 0..3: GameManager picks one by a random value in that range.
    /// </summary>
    public enum BackgroundColor
    {
        None = -1,
        Brown,
        Blue,
        Pink,
        Purple
    }
}
