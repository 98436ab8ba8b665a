// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// Chromium is a renderer that is not rebuilt here: the runtime starts no process and loads nothing.
using System;
using System.Collections.Generic;

namespace Xilium.CefGlue
{
    public static class CefRuntime
    {
        public static void Load()
        {
        }

        /// <summary>
        /// Chromium starts its sub-processes with a --type switch: such a process gets its app's
        /// command-line hook and ends with 0; the browser process (no --type) gets -1 and goes on.
        /// </summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp app, IntPtr windowsSandboxInfo)
        {
            var commandLine = new CefCommandLine(args.Args);
            var processType = commandLine.GetSwitchValue("type");
            if (processType == null)
            {
                return -1;
            }

            app?.BeforeCommandLineProcessing(processType, commandLine);
            return 0;
        }

        /// <summary>
        /// The browser process's app sees its command line with an empty process type.
        /// </summary>
        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp app, IntPtr windowsSandboxInfo)
        {
            app?.BeforeCommandLineProcessing(string.Empty, new CefCommandLine(args.Args));
        }

        public static void Shutdown()
        {
        }

        public static bool AddCrossOriginWhitelistEntry(string sourceOrigin, string targetProtocol, string targetDomain, bool allowTargetSubdomains)
        {
            return true;
        }
    }

    public sealed class CefMainArgs
    {
        public CefMainArgs(string[] args)
        {
            this.Args = args ?? new string[0];
        }

        internal string[] Args { get; }
    }

    public sealed class CefSettings
    {
        public bool SingleProcess { get; set; }
        public bool MultiThreadedMessageLoop { get; set; }
        public string BrowserSubprocessPath { get; set; }
        public CefLogSeverity LogSeverity { get; set; }
        public string LogFile { get; set; }
    }

    public enum CefLogSeverity
    {
        Disable,
        Error
    }

    public abstract class CefApp
    {
        protected CefApp()
        {
        }

        protected virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
        }

        internal void BeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
        {
            this.OnBeforeCommandLineProcessing(processType, commandLine);
        }
    }

    /// <summary>
    /// Switches as name/value pairs; "--name=value" arguments and "--name" prefixes are read alike.
    /// </summary>
    public sealed class CefCommandLine
    {
        private readonly Dictionary<string, string> switches = new Dictionary<string, string>();

        internal CefCommandLine(IEnumerable<string> args)
        {
            foreach (var arg in args)
            {
                if (arg.StartsWith("--"))
                {
                    var parts = arg.Split(new[] { '=' }, 2);
                    this.AppendSwitch(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
                }
            }
        }

        public void AppendSwitch(string name)
        {
            this.AppendSwitch(name, string.Empty);
        }

        public void AppendSwitch(string name, string value)
        {
            this.switches[name.TrimStart('-')] = value;
        }

        internal string GetSwitchValue(string name)
        {
            string value;
            return this.switches.TryGetValue(name, out value) ? value : null;
        }
    }

    /// <summary>
    /// Render-process hooks; the project's subclass overrides none.
    /// </summary>
    public abstract class CefRenderProcessHandler
    {
    }
}
