/*
 * The game's phases, from the intro through play to loss or win.
 */
namespace SausageRun.Data
{
    public enum GameState
    {
        Intro,
        MainMenu,
        PrePlay,
        InGame,
        GameOver,
        Won
    }
}
