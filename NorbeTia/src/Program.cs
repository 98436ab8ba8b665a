/*
 * Parses the command line, loads the CEF runtime and calls CefRuntime.ExecuteProcess, so a launch
 * as a CEF subprocess returns that subprocess's exit code at once. Only the browser process goes
 * on: it checks for a single instance, clears old CEF logs, initializes CEF and runs CoreApp with
 * a hidden console process beside it. The finally block shuts CEF down and kills that console.
 * Each of the three stages reports an exception through CoreCrashReporting and returns -1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Cef.Utils;
using JalleRio.Windows.Desktop.Utils.CEF;
using NorbeTia.Utils.App;
using Xilium.CefGlue;

namespace NorbeTia
{
    internal class Program
    {
        /// <summary>
        /// Key handed to CoreSingleInstance, together with the parsed arguments, for the
        /// single-instance check.
        /// </summary>
        private const string UniqueId = "43B57FBD-E83D-4B27-A3A0-1CC859B9F740";

        /// <summary>
        /// Assigned by StartHiddenConsole and read by TryKillHiddenConsole. It stays null if the
        /// Process is never created.
        /// </summary>
        private static Process hiddenConsole;

        [STAThread]
        public static int Main(string[] args)
        {
            var argsParser = new CoreArgumentParser();
            argsParser.Parse(args);

            CefMainArgs mainArgs;
            CefApp app;

            try
            {
                CefRuntime.Load();

                mainArgs = new CefMainArgs(argsParser.CefArguments);
                app = new JalleRio.Windows.Desktop.Utils.CEF.WpfCefApp();

                // The browser process gets -1 here and goes on. A CEF subprocess runs to
                // completion inside this call and gets its own exit code, which is returned.
                var code = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);

                if (code != -1)
                {
                    return code;
                }
            }
            catch (Exception ex)
            {
                var reporter = new CoreCrashReporting();
                reporter.ReportCrash(ex);

                return -1;
            }

            // Disposing at the end of the using also covers the early returns of 0 and -1 inside
            // it.
            using (var singleInstance = new CoreSingleInstance(UniqueId, argsParser))
            {
                try
                {
                    // When this returns false, the process exits with 0 without initializing CEF
                    // or starting the UI.
                    if (singleInstance.CheckAndNotify())
                    {
                        CefLoggingHelper.DeleteOldLogFiles();
                        var logConfig = CefLoggingHelper.GetLogConfig(); // This must not be called before log files are removed

                        // Renderers run in the separate render executable. With
                        // MultiThreadedMessageLoop, CEF runs its own message thread instead of
                        // being pumped from this application's loop.
                        var settings = new CefSettings
                        {
                            SingleProcess = false,
                            MultiThreadedMessageLoop = true,
                            BrowserSubprocessPath = "JalleRio.Windows.Desktop.Cef.Render.exe",
                            LogSeverity = logConfig.LogSeverity,
                            LogFile = logConfig.LogFilePath
                        };

                        // mainArgs and app are always assigned here, because the first try either
                        // sets both or returns.
                        CefRuntime.Initialize(mainArgs, settings, app, IntPtr.Zero);
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    var reporter = new CoreCrashReporting();
                    reporter.ReportCrash(ex);

                    return -1;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var coreApp = new CoreApp();
                coreApp.InitializeComponent();
                // The paths from the command line are set after InitializeComponent and before
                // Run.
                coreApp.PezFilePaths = argsParser.PezFilePaths;

                try
                {
                    // StartHiddenConsole swallows its own failures, so a missing console
                    // executable does not stop Run.
                    StartHiddenConsole();
                    coreApp.Run();
                }
                catch (Exception ex)
                {
                    var reporter = new CoreCrashReporting();
                    reporter.ReportCrash(ex);

                    return -1;
                }
                finally
                {
                    // Runs whether Run returns or throws, and before the crash branch's -1 is
                    // returned. CEF shutdown comes before the console is killed.
                    IoC.Get<ICefRuntime>().ShutDownExclusively();
                    TryKillHiddenConsole();
                }
            }

            return 0;
        }

        private static void StartHiddenConsole()
        {
            try
            {
                var currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                hiddenConsole = new Process();
                hiddenConsole.StartInfo.RedirectStandardOutput = true;
                hiddenConsole.StartInfo.UseShellExecute = false;
                hiddenConsole.StartInfo.CreateNoWindow = true;
                // The console executable is looked up next to this assembly and gets this
                // assembly's name as its argument. Its output is redirected and it has no window.
                hiddenConsole.StartInfo.FileName = Path.Combine(currentDirectory, "JalleRio.Windows.Desktop.Cef.Console.exe");
                hiddenConsole.StartInfo.Arguments = Assembly.GetExecutingAssembly().GetAssemblyName();
                if (hiddenConsole.Start())
                {
                    // The priority is lowered only when Start reports that a new process was
                    // started.
                    hiddenConsole.PriorityClass = ProcessPriorityClass.BelowNormal;
                }
            }
            catch
            {
                // Ignored
            }
        }

        private static void TryKillHiddenConsole()
        {
            try
            {
                // Kill throws if the field is null, the process never started or it has already
                // exited. All of these are swallowed.
                hiddenConsole.Kill();
            }
            catch
            {
                // Ignored
            }
        }
    }
}
