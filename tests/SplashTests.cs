using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class SplashTests
    {
        [Fact]
        public void StartButtonLoadsSceneOne()
        {
            World.Fresh();
            Script.Start();
            StringWriter output = new StringWriter();
            Script.Run(new StringReader("tap SplashScreen.OnClickStart\nwait 1\nprint\n"), output);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("scene: 1 Game", output.ToString());
        }

        // The script's end quits and saves; the next start in the same folder has the setting, and Back on the
        // main menu quits again: no command after it runs.
        [Fact]
        public void QuittingKeepsASettingForTheNextStart()
        {
            World.Fresh();
            Script.Start();
            Script.Run(new StringReader("tap SplashScreen.OnClickStart\nwait 2\ntap GameplayUI.openSettings\nclick Toggle sfxToggle\n"), TextWriter.Null);
            EngineHost.Reset();
            Script.Start();
            StringWriter output = new StringWriter();
            Script.Run(new StringReader("tap SplashScreen.OnClickStart\nwait 2\nprint\nback\nprint\n"), output);
            Assert.Contains("settings: sound off", output.ToString());
            Assert.Single(Regex.Matches(output.ToString(), "> print"));
            Assert.True(EngineHost.HasQuit);
        }
    }
}
