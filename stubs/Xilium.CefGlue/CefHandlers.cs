// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// Per-browser handlers that the project subclasses; with no Chromium to call them, a base member's
// body is the "not handled" answer that a subclass falls back on.
using System;

namespace Xilium.CefGlue
{
    public class CefClient
    {
    }

    public abstract class CefKeyboardHandler
    {
        protected virtual bool OnPreKeyEvent(CefBrowser browser, CefKeyEvent keyEvent, IntPtr os_event, out bool isKeyboardShortcut)
        {
            isKeyboardShortcut = false;
            return false;
        }
    }

    public abstract class CefDisplayHandler
    {
        protected abstract void OnFullscreenModeChange(CefBrowser browser, bool fullscreen);
    }

    public abstract class CefContextMenuHandler
    {
        protected virtual void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
        }

        protected virtual bool OnContextMenuCommand(CefBrowser browser, CefFrame frame, CefContextMenuParams state, int commandId, CefEventFlags eventFlags)
        {
            return false;
        }
    }

    public class CefContextMenuParams
    {
    }

    public class CefMenuModel
    {
        public virtual bool Clear()
        {
            return true;
        }
    }

    public abstract class CefJSDialogHandler
    {
        protected abstract bool OnJSDialog(CefBrowser browser, string originUrl, CefJSDialogType dialogType, string message_text, string default_prompt_text, CefJSDialogCallback callback, out bool suppress_message);

        protected abstract bool OnBeforeUnloadDialog(CefBrowser browser, string messageText, bool isReload, CefJSDialogCallback callback);

        protected abstract void OnResetDialogState(CefBrowser browser);

        protected abstract void OnDialogClosed(CefBrowser browser);
    }

    public class CefJSDialogCallback
    {
        public virtual void Continue(bool success, string userInput)
        {
        }
    }

    public enum CefJSDialogType
    {
        Alert,
        Confirm,
        Prompt
    }
}
