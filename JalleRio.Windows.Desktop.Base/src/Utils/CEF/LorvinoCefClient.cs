/*
 * A CEF client that gives the browser the handlers it was built with: keyboard, display, request
 * and context menu, plus a new JavaScript dialog handler on each call. The request and context
 * menu handlers fall back to the base client's handler when absent. Dispose releases the request
 * handler, so later lookups take that fallback.
 */
using System;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class LorvinoCefClient : CefWebClient, IDisposable
    {
        private readonly CefKeyboardHandler keyboardHandler;
        private ICefRequestHandler requestHandler;

        private readonly IDialogDisplayer dialogDisplayer; 
        private readonly CefDisplayHandler displayHandler;
        private readonly CefContextMenuHandler contextMenuHandler;
        private readonly WindowId windowId;

        public LorvinoCefClient(CefWebBrowser core, CefKeyboardHandler keyboardHandler, CefDisplayHandler displayHandler, ICefRequestHandler requestHandler, IDialogDisplayer dialogDisplayer, CefContextMenuHandler cefContextMenuHandler, WindowId windowId) : base(core)
        {
            this.keyboardHandler = keyboardHandler;
            this.requestHandler = requestHandler;
            this.displayHandler = displayHandler;
            this.dialogDisplayer = dialogDisplayer;
            this.contextMenuHandler = cefContextMenuHandler;
            this.windowId = windowId;
        }

        protected override CefJSDialogHandler GetJSDialogHandler()
        {
            // A new handler is created on each call, bound to the dialog displayer and window id
            // given at construction.
            return new LorvinoCefJsDialogHandler(dialogDisplayer, windowId);
        }

        protected override CefKeyboardHandler GetKeyboardHandler()
        {
            return keyboardHandler;
        }

        protected override CefRequestHandler GetRequestHandler()
        {
            // Uses the CEF handler wrapped by the request handler; once Dispose has cleared the
            // field, the base client's handler is returned.
            return requestHandler?.CefRequestHandler ?? base.GetRequestHandler();
        }

        protected override CefDisplayHandler GetDisplayHandler()
        {
            return displayHandler;
        }

        protected override CefContextMenuHandler GetContextMenuHandler()
        {
            return contextMenuHandler ?? base.GetContextMenuHandler();
        }

        public void Dispose()
        {
            // Only the request handler is disposed here; the other handlers are not released by
            // this client.
            this.requestHandler?.Dispose();
            this.requestHandler = null;
        }
    }
}
