/*
 * Contract for anything switched on or off by one boolean flag.
 */
namespace SausageRun
{
    public interface ITogglable
    {
        void Toggle(bool toggle);
    }
}
