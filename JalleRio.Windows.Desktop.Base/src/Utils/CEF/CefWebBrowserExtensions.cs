/*
 * Extension methods that drive the CEF browser behind a CefWebBrowser control: navigation,
 * DevTools, script execution, focus, synthetic key presses and file dialogs. They reach the
 * browser through Browser, its main frame or its host. Apart from NavigateTo, each does nothing
 * while Browser is null.
 */
using System.Windows.Forms;
using JalleRio.Windows.Core.Models;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public static class CefWebBrowserExtensions
    {
        public static void NavigateTo(this CefWebBrowser browserContainer, string url)
        {
            if (browserContainer == null)
            {
                return;
            }

            // Leading whitespace is removed before the URL is loaded or stored.
            url = url.TrimStart();

            if (browserContainer.Browser != null)
            {
                browserContainer.Browser.GetMainFrame().LoadUrl(url);
            }
            else
            {
                // Before the CEF browser exists, the URL is kept as StartUrl, which
                // LorvinoCefWebBrowser loads once the browser has been created.
                browserContainer.StartUrl = url;
            }
        }

        public static void ShowDevTools(this CefWebBrowser 
            browserContainer, CefWindowInfo windowInfo, CefClient client, CefBrowserSettings browserSettings, CefPoint inspectElementAt)
        {
            browserContainer.Browser?.GetHost().ShowDevTools(windowInfo, client, browserSettings, inspectElementAt);
        }

        public static void ExecuteJavaScript(this CefWebBrowser browserContainer, string code, string url = "", int line = 0)
        {
            browserContainer.Browser?.GetMainFrame().ExecuteJavaScript(code, url, line);
        }

        public static void SetFocus(this CefWebBrowser browserContainer)
        {
            browserContainer.Browser?.GetHost().SetFocus(true);
        }

        public static void SendKey(this CefWebBrowser browserContainer, Keys keycode, CefEventFlags modifiers)
        {
            // Only a KeyDown event is sent, with the WinForms key value passed as the Windows key
            // code.
            browserContainer?.Browser?.GetHost()?.SendKeyEvent(new CefKeyEvent { EventType = CefKeyEventType.KeyDown, WindowsKeyCode = (int)keycode, Modifiers = modifiers });
        }

        public static void ShowFileDialog(this CefWebBrowser browserContainer, FileDialogInformation dialogInfo)
        {
            // Bit 1 switches the single-file open mode to multiple-file open; HideReadOnlyFlag is
            // added in either case.
            var fileDialogMode = (CefFileDialogMode)
                ((dialogInfo.IsMultipleSelectionEnabled ? 1 : 0) | ((int)CefFileDialogMode.HideReadOnlyFlag));           
            // A null Title becomes an empty string, the one Filter is selected as index 0, and the
            // callback pushes the chosen paths to SelectedFilesStream.
            browserContainer.Browser?.GetHost()?.RunFileDialog(fileDialogMode, dialogInfo.Title ?? string.Empty, string.Empty, new[] { dialogInfo.Filter }, 0, new LorvinoCefRunFileDialogCallback(dialogInfo.SelectedFilesStream));
        }
    }
}
