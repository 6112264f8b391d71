namespace SausageRun
{
    /// <summary>
    /// Values are the music's "loop" parameter (AudioManager.changeLoop).
    /// </summary>
    public enum MusicTrackType
    {
        Play = 1,
        Shop = 3
    }
}
