/*
 * Hosts a WinForms WebBrowser that, after each navigation, applies an optical zoom derived from
 * the system scale factor. When ForceOpenLinksInExternalDefaultBrowser is set, it hands http and
 * https navigations to the system's default handler and cancels them. After a file download or a
 * navigation it hooks the page window's Error event. The handler marks the error handled and then
 * unhooks itself from that window. Zoom failures are swallowed, so a page that cannot be zoomed
 * still loads.
 */
using System;
using System.Windows.Forms;
using JalleRio.Windows.Desktop.Helpers;

namespace JalleRio.Windows.Desktop.UserControls
{
    // This control is used for making this application DPI aware without resizing WebBrowser control (RTLS-4395)
    // Refer to: https://stackoverflow.com/questions/22723376/display-webbrowser-control-without-resizing

    public class DpiAwareWebBrowser : WebBrowser
    {
        private enum Olecmdid
        {
            OlecmdidOpticalZoom = 63
        }

        private enum Olecmdexecopt
        {
            OlecmdexecoptDontpromptuser = 2,
        }

        public bool ForceOpenLinksInExternalDefaultBrowser { get; set; }

        public DpiAwareWebBrowser()
        {
            AllowWebBrowserDrop = false;
            IsWebBrowserContextMenuEnabled = false;

            ScriptErrorsSuppressed = false;
        }

        protected override void OnFileDownload(EventArgs e)
        {
            SubscribeToHandleWindowErrors();
            base.OnFileDownload(e);
        }

        protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
            // A null Url makes both scheme checks false, so the navigation goes through. Other
            // schemes, such as file or about, also go through even when the flag is set.
            if (ForceOpenLinksInExternalDefaultBrowser && (e.Url?.Scheme == Uri.UriSchemeHttp || e.Url?.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(e.Url.ToString());
                e.Cancel = true;
                return;
            }

            base.OnNavigating(e);
        }

        protected override void OnNavigated(WebBrowserNavigatedEventArgs e)
        {
            SubscribeToHandleWindowErrors();
            TryZoomToContent();
            base.OnNavigated(e);
        }

        private void SubscribeToHandleWindowErrors()
        {
            if (Document == null)
                return;

            if (Document.Window == null)
                return;

            // Each call adds one more handler. The handler below removes itself once it fires, so
            // each subscription covers one error on that window.
            Document.Window.Error += HandlerWindowError;
        }

        private void HandlerWindowError(object sender, HtmlElementErrorEventArgs e)
        {
            HtmlWindow window = sender as HtmlWindow;
            if (window != null)
            {
                // After this, later errors on the same window are not handled until another
                // download or navigation subscribes again.
                window.Error -= HandlerWindowError;
            }

            e.Handled = true;
        }

        private void TryZoomToContent()
        {
            // Any exception from the late-bound COM call is discarded, for example when no ActiveX
            // instance is ready yet.
            try
            {
                ZoomToContent();
            }
            catch
            {
            }
        }

        private void ZoomToContent()
        {
            double scaleFactor = DpiHelper.GetScaleFactor();

            dynamic activeXInstance = ActiveXInstance;
            // The scale factor is squared. A factor of 1.25 gives 1.5625 × 100 = 156.25, which is
            // sent as 156; a factor of 1 gives 100.
            double currentZoomPercentage = scaleFactor * scaleFactor * 100;

            // Zoom is only applied for percentages strictly between 10 and 1000, and only when an
            // ActiveX instance is present.
            if (activeXInstance != null && currentZoomPercentage > 10 && currentZoomPercentage < 1000)
            {
                activeXInstance.ExecWB(Olecmdid.OlecmdidOpticalZoom, Olecmdexecopt.OlecmdexecoptDontpromptuser, (int)(currentZoomPercentage), IntPtr.Zero);
            }
        }
    }
}
