using System;
using System.IO;
using Host;
using SausageRun;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts in an empty engine with its own PlayerPrefs folder.
    public static class World
    {
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
            EngineHost.Reset();
            return dir;
        }

        // Scene 1 as the start builds it, for a player past the tutorial; PlayerPrefs set before count as earlier launches.
        public static GameplayUI Game()
        {
            UserState.isTutorialEnabled = false;
            Scenes.Register();
            GameplayUI ui = Scenes.BuildGame();
            EngineHost.RunSeconds(1f);
            return ui;
        }

        public static void Hold(bool pressed)
        {
            Input.SetTouch(pressed, new Vector2(Screen.width / 2f, Screen.height / 2f));
        }

        // Frames until the condition holds, for at most the given game time.
        public static void RunUntil(Func<bool> condition, float seconds)
        {
            for (float t = 0f; t < seconds && !condition(); t += 1f / 60f)
                EngineHost.Frame(1f / 60f);
        }
    }
}
