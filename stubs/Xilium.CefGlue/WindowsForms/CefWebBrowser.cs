// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// The WinForms browser control: Chromium would draw into it; here it stays an empty control, and
// once its window exists it makes a browser object (which loads nothing) and reports it created.
using System;
using System.Windows.Forms;

namespace Xilium.CefGlue.WindowsForms
{
    public class CefWebBrowser : Control
    {
        /// <summary>
        /// Null until the control's window is created.
        /// </summary>
        public CefBrowser Browser { get; private set; }

        public string StartUrl { get; set; }

        public CefBrowserSettings BrowserSettings { get; set; }

        protected virtual CefWebClient CreateWebClient()
        {
            return new CefWebClient(this);
        }

        protected virtual void OnBeforePopup(BeforePopupEventArgs e)
        {
        }

        protected virtual void OnBrowserAfterCreated(CefBrowser browser)
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.Browser == null)
            {
                this.CreateWebClient();
                this.Browser = new CefBrowser();
                this.OnBrowserAfterCreated(this.Browser);
            }
        }
    }

    public class CefWebClient : CefClient
    {
        public CefWebClient(CefWebBrowser core)
        {
        }

        protected virtual CefJSDialogHandler GetJSDialogHandler()
        {
            return null;
        }

        protected virtual CefKeyboardHandler GetKeyboardHandler()
        {
            return null;
        }

        protected virtual CefRequestHandler GetRequestHandler()
        {
            return null;
        }

        protected virtual CefDisplayHandler GetDisplayHandler()
        {
            return null;
        }

        protected virtual CefContextMenuHandler GetContextMenuHandler()
        {
            return null;
        }
    }

    public class BeforePopupEventArgs : EventArgs
    {
        public BeforePopupEventArgs(string targetUrl)
        {
            this.TargetUrl = targetUrl;
        }

        public string TargetUrl { get; }

        public bool Handled { get; set; }
    }
}
