/*
 * Runs the built host as a separate dotnet process and feeds it the example script and a final
 * print prefs on standard input. Closing input ends the script, and the host must exit with code
 * 0. Only the text from the last "> print" on is checked for the final state, a dead player and a
 * positive stored best score. The whole output must contain no Exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The README's example script, played by the host in a process of its own, as `dotnet run --project host` plays it.
    public class HostTests
    {
        [Fact]
        public void TheExampleEndsInGameOverWithTheBestScoreStored()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["UNITY_PERSISTENT_DATA_PATH"] = World.Fresh();
            string output;
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(File.ReadAllText(Example()) + "print prefs\n");
                host.StandardInput.Close();
                // All output is read before WaitForExit, so the child cannot block on a full
                // output pipe while the test waits for it to exit.
                output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
            }

            string last = output.Substring(output.LastIndexOf("> print", StringComparison.Ordinal));
            Assert.Contains("state: MainMenu ui EndlessGameOver", last);
            Assert.Contains("player: ", last);
            Assert.Contains(" dead ", last);
            Match best = Regex.Match(last, @"pref bestScore = (\d+)");
            Assert.True(best.Success && int.Parse(best.Groups[1].Value) > 0);
            Assert.DoesNotContain("Exception", output);
        }

        // host/example.txt, found from this source file's place in the tree.
        private static string Example([CallerFilePath] string here = null)
        {
            // CallerFilePath fills in this source file's path at compile time, so the script is
            // found from the source tree rather than the build output.
            return Path.Combine(Path.GetDirectoryName(here), "..", "host", "example.txt");
        }
    }
}
