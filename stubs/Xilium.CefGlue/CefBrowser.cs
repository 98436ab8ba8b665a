// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// Chromium is a renderer that is not rebuilt here: a browser, its frame and its host load, show and
// run nothing. Their methods are virtual so that a caller's test can watch what it was asked to do.
using System;

namespace Xilium.CefGlue
{
    public class CefBrowser
    {
        private readonly CefFrame mainFrame = new CefFrame();
        private readonly CefBrowserHost host = new CefBrowserHost();

        public virtual CefFrame GetMainFrame()
        {
            return this.mainFrame;
        }

        public virtual CefBrowserHost GetHost()
        {
            return this.host;
        }

        public virtual void Reload()
        {
        }

        /// <summary>
        /// No other process exists to receive the message.
        /// </summary>
        public virtual bool SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            return false;
        }
    }

    /// <summary>
    /// The main frame, named "" as Chromium names it, with its own script context.
    /// </summary>
    public class CefFrame
    {
        private readonly CefV8Context v8Context = new CefV8Context();

        public virtual string Name
        {
            get { return string.Empty; }
        }

        public virtual CefV8Context V8Context
        {
            get { return this.v8Context; }
        }

        public virtual void LoadUrl(string url)
        {
        }

        public virtual void ExecuteJavaScript(string code, string url, int line)
        {
        }
    }

    public class CefBrowserHost
    {
        public virtual void ShowDevTools(CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, CefPoint inspectElementAt)
        {
        }

        public virtual void SetFocus(bool focus)
        {
        }

        public virtual void SendKeyEvent(CefKeyEvent keyEvent)
        {
        }

        /// <summary>
        /// No dialog opens, so the callback is never called.
        /// </summary>
        public virtual void RunFileDialog(CefFileDialogMode mode, string title, string defaultFilePath, string[] acceptFilters, int selectedAcceptFilter, CefRunFileDialogCallback callback)
        {
        }
    }

    public sealed class CefWindowInfo
    {
        private CefWindowInfo()
        {
        }

        public static CefWindowInfo Create()
        {
            return new CefWindowInfo();
        }

        public void SetAsPopup(IntPtr parentHandle, string windowName)
        {
        }
    }

    public sealed class CefBrowserSettings
    {
        public CefState JavaScriptAccessClipboard { get; set; }
        public CefState JavaScriptDomPaste { get; set; }
    }

    public enum CefState
    {
        Default,
        Enabled
    }

    public struct CefPoint
    {
    }

    public sealed class CefKeyEvent
    {
        public CefKeyEventType EventType { get; set; }
        public int WindowsKeyCode { get; set; }
        public CefEventFlags Modifiers { get; set; }
    }

    public enum CefKeyEventType
    {
        RawKeyDown,
        KeyDown,
        KeyUp
    }

    [Flags]
    public enum CefEventFlags
    {
        None = 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3
    }

    /// <summary>
    /// The low bit picks open-multiple over open; HideReadOnlyFlag is or-ed onto either.
    /// </summary>
    [Flags]
    public enum CefFileDialogMode
    {
        Open = 0,
        OpenMultiple = 1,
        HideReadOnlyFlag = 1 << 24
    }

    public abstract class CefRunFileDialogCallback
    {
        protected abstract void OnFileDialogDismissed(int selectedAcceptFilter, string[] filePaths);
    }
}
