/*
 * Controls the browser's right-click menu. When clearContextMenu is set, every menu is emptied
 * before it is shown. Two fixed command ids reload the page or open DevTools, whatever that
 * setting is.
 */
namespace JalleRio.Windows.Desktop.Utils.CEF
{
    using Xilium.CefGlue;

    public class LorvinoCefContextMenuHandler : CefContextMenuHandler
    {
        /// <summary>
        /// These ids are not added to the menu here; they act only when a command with that id
        /// reaches OnContextMenuCommand.
        /// </summary>
        private static int DEVTOOLS_COMMAND_ID = 26500;
        private static int RELOAD_COMMAND_ID = 26501;
        private readonly bool clearContextMenu;

        public LorvinoCefContextMenuHandler(bool clearContextMenu)
        {
            this.clearContextMenu = clearContextMenu;
        }

        protected override void OnBeforeContextMenu(CefBrowser browser, CefFrame frame, CefContextMenuParams state, CefMenuModel model)
        {
            if (this.clearContextMenu)
            {
                model.Clear();
            }
        }

        protected override bool OnContextMenuCommand(CefBrowser browser, CefFrame frame, CefContextMenuParams state, int commandId, CefEventFlags eventFlags)
        {
            if (commandId == RELOAD_COMMAND_ID)
            {
                browser.Reload();
                return true;
            }

            if (commandId == DEVTOOLS_COMMAND_ID)
            {
                var windowInfo = CefWindowInfo.Create();
                // A zero parent handle makes DevTools a standalone top-level popup titled
                // DevTools.
                windowInfo.SetAsPopup(System.IntPtr.Zero, "DevTools");
                browser.GetHost().ShowDevTools(windowInfo, new DefaultCefClient(), new CefBrowserSettings(), default(CefPoint));
                return true;
            }

            // With clearing on, other commands are reported as unhandled; otherwise CEF's default
            // handling decides.
            return !clearContextMenu && base.OnContextMenuCommand(browser, frame, state, commandId, eventFlags);
        }
    }
}
