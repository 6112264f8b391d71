/*
 * Level tuning values: a theme count and a game-over delay.
 */
namespace SausageRun.Settings
{
    [System.Serializable]
    public class LevelSettings
    {
        public const int themeCount = 3;
        public float gameOverDelay = 1.2f;
    }
}
