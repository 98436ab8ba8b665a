/*
 * Alerts from the page go to the dialog displayer for the window given at construction, and
 * before-unload prompts are accepted without asking the user. Each callback that is taken over is
 * completed at once.
 */
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    /// <summary>
    /// Shows page alerts through the app's own dialogs instead of CEF's native ones; confirm and
    /// prompt dialogs, which ask the user for an answer, are left to CEF.
    /// </summary>
    internal class LorvinoCefJsDialogHandler : CefJSDialogHandler
    {
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly WindowId windowId;

        public LorvinoCefJsDialogHandler(IDialogDisplayer dialogDisplayer, WindowId windowId)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.windowId = windowId;
        }

        protected override bool OnBeforeUnloadDialog(CefBrowser browser, string messageText, bool isReload, CefJSDialogCallback callback)
        {
            // Continuing with true answers "leave the page", so reloads, navigation and closing
            // never wait on a prompt.
            callback.Continue(true, null);
            return true;
        }

        protected override void OnDialogClosed(CefBrowser browser)
        {
        }

        protected override bool OnJSDialog(CefBrowser browser, string originUrl, CefJSDialogType dialogType, string message_text, string default_prompt_text, CefJSDialogCallback callback, out bool suppress_message)
        {
            if (dialogType != CefJSDialogType.Alert)
            {
                suppress_message = false;
                // Returning false without using the callback makes CEF fall back to its own
                // handling.
                return false;
            }

            var button = this.ShowJSAlert(message_text);
            // Returning true tells CEF this handler owns the dialog, so the callback has to be
            // continued here or the page stays blocked.
            callback.Continue(button, null);

            suppress_message = false;
            return true;
        }

        protected override void OnResetDialogState(CefBrowser browser)
        {
        }

        private bool ShowJSAlert(string message)
        {
            this.dialogDisplayer.ShowCefBrowserMessage(this.windowId, message);
            return true;
        }
    }
}
