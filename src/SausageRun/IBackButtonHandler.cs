namespace SausageRun
{
    /// <summary>
    /// Asked by BackButtonService, newest first; returning true consumes the press.
    /// </summary>
    public interface IBackButtonHandler
    {
        bool HandleBackButton();
    }
}
