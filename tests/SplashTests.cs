using System.IO;
using Host;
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
    }
}
