/*
 * Runs the built console under mono as a watchdog. It should stay alive while a process with the
 * given name runs, and exit once that process is gone. With no argument, or more than one, it
 * should exit at once with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace JalleRio.Windows.Tests.Console
{
    public class WatchdogConsoleTests
    {
        private static readonly string ConsoleExe = Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory,
            "JalleRio.Windows.Desktop.Cef.Console.exe");

        private static Process StartConsole(string arguments)
        {
            // The exe path is quoted so a base directory with spaces stays one argument.
            return Process.Start(new ProcessStartInfo("mono", $"\"{ConsoleExe}\" {arguments}") { UseShellExecute = false });
        }

        [Fact]
        public void KeepsRunningWhileTheNamedProcessLivesAndExitsAfterIt()
        {
            // A copy of sleep under a name of its own stands for the editor process.
            var name = "wd" + Process.GetCurrentProcess().Id;
            var parentPath = Path.Combine(Path.GetTempPath(), name);
            File.Copy("/bin/sleep", parentPath, true);
            var parent = Process.Start(new ProcessStartInfo(parentPath, "60") { UseShellExecute = false });
            var console = StartConsole(name);
            try
            {
                // No exit within three seconds shows the console is waiting rather than returning
                // at once.
                Assert.False(console.WaitForExit(3000));

                parent.Kill();
                parent.WaitForExit();

                Assert.True(console.WaitForExit(5000));
            }
            finally
            {
                // Cleanup runs even when an assertion fails, so no sleep copy or console is left
                // running.
                if (!parent.HasExited) parent.Kill();
                if (!console.HasExited) console.Kill();
                File.Delete(parentPath);
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("one two")]
        public void ReturnsAtOnceWithoutExactlyOneArgument(string arguments)
        {
            var console = StartConsole(arguments);

            Assert.True(console.WaitForExit(5000));
            Assert.Equal(0, console.ExitCode);
        }
    }
}
