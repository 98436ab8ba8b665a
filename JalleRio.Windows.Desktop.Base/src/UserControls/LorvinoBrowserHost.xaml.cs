/*
 * Windows Forms host that holds a CEF browser control as its child and keeps it navigated to
 * BrowserUrl. A URL change navigates the attached browser, and attaching a browser navigates it to
 * the current URL, so either order of setting the two works. Disposal runs on the browser's own UI
 * thread.
 */
using System.Windows.Forms.Integration;
using JalleRio.Windows.Desktop.Utils.CEF;

namespace JalleRio.Windows.Desktop.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class LorvinoBrowserHost : WindowsFormsHost
    {
        /// <summary>
        /// Changes to this property navigate the attached browser; with no browser attached, the
        /// setter of LorvinoCefBrowser navigates later.
        /// </summary>
        public static readonly DependencyProperty BrowserUrlProperty = DependencyProperty.Register(
            "BrowserUrl", typeof (string), typeof (LorvinoBrowserHost), new PropertyMetadata(OnBrowserUrlChanged));

        /// <summary>
        /// Backing field for LorvinoCefBrowser; it is also the host's Child.
        /// </summary>
        private LorvinoCefWebBrowser cefBrowser;

        public string BrowserUrl
        {
            get { return (string) GetValue(BrowserUrlProperty); }
            set { SetValue(BrowserUrlProperty, value); }
        }

        private static void OnBrowserUrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as LorvinoBrowserHost;
            // Callbacks for objects other than this host are ignored.
            if (!(d is LorvinoBrowserHost)) return;

            target.cefBrowser?.NavigateTo(e.NewValue as string);
        }

        public LorvinoBrowserHost()
        {
            this.InitializeComponent();
        }

        public LorvinoCefWebBrowser LorvinoCefBrowser
        {
            get { return cefBrowser; }
            set
            {
                // Assigning null also clears Child; a non-null browser is navigated only when a
                // URL is already set.
                this.Child = cefBrowser = value;
                if (BrowserUrl != null)
                {
                    cefBrowser?.NavigateTo(BrowserUrl);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && cefBrowser != null)
            {
                // Invoke re-enters Dispose on the browser's thread and returns, so base.Dispose
                // runs inside that re-entered call rather than on the calling thread.
                if (cefBrowser.InvokeRequired)
                {
                    cefBrowser.Invoke(new Action<bool>(Dispose), new object[] {disposing});
                    return;
                }
                else
                {
                    cefBrowser.Hide();
                    cefBrowser.Dispose();
                    // Clears the field and Child through the property setter; with the field now
                    // null, no navigation happens.
                    LorvinoCefBrowser = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
