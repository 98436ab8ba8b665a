/*
 * An abstract WinForms CEF browser control that acts as its own keyboard and fullscreen handler.
 * The constructor builds one LorvinoCefClient whose keyboard and display handlers point back at
 * this control, and CreateWebClient returns that client. Key events arrive through OnKeyDownEvent
 * and OnRawKeyDownEvent, are translated to WPF keys and modifiers, and are decided by the abstract
 * handlers. Popups go to the external browser, filtered by IsOnlineUrlAvailableForPopup.
 * Subclasses supply key handling, fullscreen behaviour and that popup filter.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public abstract class LorvinoCefWebBrowser : CefWebBrowser, ICefKeyboardHandler, ICefFullscreenHandler
    {
        private readonly IDialogDisplayer dialogDisplayer;
        private LorvinoCefClient cefClient;

        private Dictionary<CefEventFlags, ModifierKeys> modifierMapping;

        public LorvinoCefWebBrowser(
            ICefRequestHandler requestHandler,
            IDialogDisplayer dialogDisplayer,
            CefContextMenuHandler cefContextMenuHandler,
            WindowId windowId)
        {
            this.dialogDisplayer = dialogDisplayer;
            
            this.modifierMapping = new Dictionary<CefEventFlags, ModifierKeys>
            {
                {CefEventFlags.ShiftDown, System.Windows.Input.ModifierKeys.Shift},
                {CefEventFlags.ControlDown, System.Windows.Input.ModifierKeys.Control},
                {CefEventFlags.AltDown, System.Windows.Input.ModifierKeys.Alt}
            };

            // Built once; CreateWebClient returns this same instance and Dispose disposes it.
            this.cefClient = new LorvinoCefClient(this, new LorvinoCefKeyboardHandler(this), new LorvinoCefDisplayHandler(this), requestHandler, this.dialogDisplayer, cefContextMenuHandler, windowId);

            // Lets page scripts use the clipboard and DOM paste.
            this.BrowserSettings = new CefBrowserSettings
            {
                JavaScriptAccessClipboard = CefState.Enabled,
                JavaScriptDomPaste = CefState.Enabled
            };
        }

        protected abstract bool HandleRawKeyDownEvent(Key key, ModifierKeys modifier);

        protected abstract void HandleDebugRawKeyDownEvent(Key key);

        public abstract void HandleFullscreen(bool fullscreen);

        public abstract bool HandleKeyDownEvent(Key key, CefEventFlags modifiers);

        public KeyboardHandlingType KeyboardHandlingType { get; protected set; }

        protected override void Dispose(bool disposing)
        {
            // The base control is disposed first; the client, and with it the request handler, is
            // released afterwards.
            base.Dispose(disposing);

            this.cefClient?.Dispose();
            this.cefClient = null;
        }

        protected override CefWebClient CreateWebClient()
        {
            return this.cefClient;
        }

        protected override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // Every popup is marked handled; allowed, well-formed absolute URLs are opened outside
            // this control.
            e.OpenPopupInExternalDefaultBrowser(this.IsOnlineUrlAvailableForPopup);
        }

        protected override void OnBrowserAfterCreated(CefBrowser browser)
        {
            base.OnBrowserAfterCreated(browser);

            if (!string.IsNullOrEmpty(this.StartUrl))
            {
                // Loads the URL that NavigateTo stored as StartUrl while the browser did not yet
                // exist.
                this.NavigateTo(this.StartUrl);

                var frameName = browser.GetMainFrame().Name;
            }
        }

        /// <summary>
        /// Calls to this method are compiled only into DEBUG builds; F1 loads a fixed test page,
        /// and F5 refreshes the control on its UI thread through Invoke.
        /// </summary>
        [Conditional("DEBUG")]
        public void HandleDebugKeyDownEvent(Key key, CefEventFlags modifiers)
        {
            // F1
            if (key == Key.F1)
            {
                this.NavigateTo(@"http://ie.microsoft.com/testdrive/performance/fishbowl/");
                return;
            }

            // F5
            if (key == Key.F5)
            {
                this.Invoke(new System.Action(() => { this.Refresh(); }));
                return;
            }
        }

        public bool OnKeyDownEvent(CefKeyEvent keyEvent)
        {
            // Converts the Windows virtual key code to a WPF Key; the CEF modifier flags are
            // passed on unchanged.
            Key key = System.Windows.Input.KeyInterop.KeyFromVirtualKey(keyEvent.WindowsKeyCode);
            return this.HandleKeyDownEvent(key, keyEvent.Modifiers);
        }

        public bool OnRawKeyDownEvent(CefKeyEvent keyEvent)
        {
            Key key = keyEvent.GetWpfKey();
            ModifierKeys modifier = keyEvent.GetWpfModifiers();

            // The debug hook runs first on every raw key-down, but its result has no effect on
            // whether the event is consumed.
            this.HandleDebugRawKeyDownEvent(key);

            return this.HandleRawKeyDownEvent(key, modifier);
        }

        public abstract bool IsOnlineUrlAvailableForPopup(string url);
    }
}
