/*
 * Adjusts the command line of each CEF process before Chromium parses it. It adds a plugin path
 * next to the executing assembly, disables pinch zoom and sets the minimum TLS version to 1.2.
 * Plugin child processes also attach to the console of a running process named by
 * HiddenConsoleAppExecutableName.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using Xilium.CefGlue;

    public sealed class WpfCefApp : CefApp
    {
        public const string HiddenConsoleAppExecutableName = "JalleRio.Windows.Desktop.Cef.Console.exe";

        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
            // Built from this assembly's folder, not the working directory, so the plugin is found
            // wherever the app is launched from.
            string flashPath = Path.Combine(
                Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "flash\\plugin"),
                "pepflashplayer.dll");

            commandLine.AppendSwitch("ppapi-flash-path", flashPath);
            commandLine.AppendSwitch("disable-pinch");

            // http://magpcss.org/ceforum/viewtopic.php?f=7&t=14388
            // https://bitbucket.org/chromiumembedded/cef/issues/1899
            // https://bitbucket.org/chromiumembedded/cef/issues/2043
            commandLine.AppendSwitch("--ssl-version-min", "tls1.2");

            // Other process types skip this, including the browser process, whose processType is
            // empty.
            if (processType == "ppapi")
            {
                AttachToHiddenConsole();
            }
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);

        /// <summary>
        /// Returns the AttachConsole result for the first running process found. Returns false when
        /// no such process runs or a lookup throws; the caller ignores the value.
        /// </summary>
        private static bool AttachToHiddenConsole()
        {
            try
            {
                // We can try with and without the .exe extension
                foreach (var possibleProcessName in new[] { HiddenConsoleAppExecutableName, Path.GetFileNameWithoutExtension(HiddenConsoleAppExecutableName) })
                {
                    // Process.GetProcessesByName matches names without the extension, so the
                    // second candidate is the one that normally finds a process.
                    var processesUsingCef = Process.GetProcessesByName(possibleProcessName).FirstOrDefault();
                    if (processesUsingCef != null)
                    {
                        return AttachConsole(processesUsingCef.Id);
                    }
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
