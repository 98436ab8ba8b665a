/*
 * Configures command lines for the CEF processes. Every process gets the bundled Pepper Flash
 * plugin path and has pinch zooming turned off. A Pepper plugin process also attaches to the
 * console of a running helper console process, so its output shows up there.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Cef.Utils
{
    public sealed class WpfCefApp : CefApp
    {
        public const string HiddenConsoleAppExecutableName = "JalleRio.Windows.Desktop.Cef.Console.exe";

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AttachConsole(int dwProcessId);

        public WpfCefApp()
            : base()
        {
        }

        protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
            var currentAssemblyFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Resolves to flash\plugin\pepflashplayer32.dll next to the running assembly, whether
            // or not the file exists.
            var flashFolder = Path.Combine(Path.Combine(currentAssemblyFolderPath, "flash\\plugin"), "pepflashplayer32.dll");
            commandLine.AppendSwitch("ppapi-flash-path", flashFolder);
            commandLine.AppendSwitch("disable-pinch");

            if (processType == "ppapi")
            {
                // attach to hidden console. This will allow output from the plugin process to get to VS debug console
                AttachToHiddenConsole();
            }
        }

        private static bool AttachToHiddenConsole()
        {
            // Any failure while searching or attaching is swallowed and reported as false.
            try
            {
                // GetProcessesByName expects the name without .exe, so the extensionless form is
                // the one that normally matches; the first process found wins.
                foreach (string processName in new[]
                    {
                        HiddenConsoleAppExecutableName,
                        Path.GetFileNameWithoutExtension(HiddenConsoleAppExecutableName), 
                    })
                {
                    Process minimalConsoleProcess = Process.GetProcessesByName(processName).FirstOrDefault();
                    if (minimalConsoleProcess != null)
                        return AttachConsole(minimalConsoleProcess.Id);
                }
            }
            catch
            {
                /* ignore */
            }

            return false;
        }
    }
}
