using System.IO;
using System.Runtime.CompilerServices;
using Host;
using SausageRun;
using SausageRun.Data;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The README's example script, played through the host as `dotnet run --project host` plays it.
    public class HostTests
    {
        [Fact]
        public void TheExampleEndsInGameOverWithTheBestScoreStored()
        {
            World.Fresh();
            StringWriter output = new StringWriter();
            using (StreamReader script = new StreamReader(Example()))
            {
                Script.Run(script, output);
            }

            Assert.Equal(UIState.EndlessGameOver, GameplayUI.Instance.uiState);
            Assert.Equal(GameState.MainMenu, GameplayUI.Instance.CurrentState);
            Assert.False(Player.Instance.isAlive);
            Assert.True(UserState.bestScore > 0);
            Assert.Equal(Mathf.RoundToInt(UserState.score), PlayerPrefs.GetInt(StringHelper.bestScore));
            Assert.Contains("state: MainMenu ui EndlessGameOver", output.ToString());
        }

        // host/example.txt, found from this source file's place in the tree.
        private static string Example([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "host", "example.txt");
        }
    }
}
