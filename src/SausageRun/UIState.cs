/*
 * Lists the four states the game's interface can be in.
 */
namespace SausageRun
{
    public enum UIState
    {
        MainMenu,
        InGame,
        GameOver,
        EndlessGameOver
    }
}
