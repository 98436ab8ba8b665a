/*
 * Hosts a browser that opens the view model's Facebook login address as soon as a data context
 * arrives, timing how long the login page takes to load. The view model's page-loaded flag is only
 * set once at least two seconds have passed since navigation began. Every navigation is also
 * passed on to the view model. Closing the window clears the view model's cookies and resets the
 * loaded flag.
 */
namespace JalleRio.Windows.Desktop.Views
{
    using System;
    using System.Diagnostics;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using MahApps.Metro.Controls;
    using Windows.Core.ViewModels.Interfaces;

    public partial class FacebookLoginView : MetroWindow
    {
        /// <summary>
        /// Minimum time between the start of navigation and marking the login page as loaded.
        /// </summary>
        private static readonly TimeSpan ProgressRingVisibleForMs = TimeSpan.FromSeconds(2);

        private IFacebookLoginDialogViewModel facebookLoginDialogViewModel;
        private Stopwatch loadingWatch;

        public FacebookLoginView()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.facebookLoginDialogViewModel = DataContext as IFacebookLoginDialogViewModel;
            this.NavigateToFacebookLogin();
        }

        private void NavigateToFacebookLogin()
        {
            this.loadingWatch = Stopwatch.StartNew();
            this.Browser.Navigate(this.facebookLoginDialogViewModel.FacebookLoginUri);
        }

        private void MetroWindow_Closed(object sender, EventArgs e)
        {
            this.facebookLoginDialogViewModel.ClearCookies();
            this.facebookLoginDialogViewModel.FacebookLoginPageLoaded = false;
        }

        private void Browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            this.HideProgressRingIfPageIsLoaded(e.Url);
            this.facebookLoginDialogViewModel.OnNavigatedToFacebookUri(e.Url);
        }

        private void HideProgressRingIfPageIsLoaded(Uri uri)
        {
            if (uri.AbsolutePath == "/login.php")
            {
                this.loadingWatch.Stop();
                // If the page took 0.5 s, the timer fires after 1.5 s; a load slower than two
                // seconds gives a negative span, which Observable.Timer treats as due immediately.
                Observable.Timer(ProgressRingVisibleForMs - this.loadingWatch.Elapsed)
                          .Subscribe(x => this.facebookLoginDialogViewModel.FacebookLoginPageLoaded = true);
            }
        }
    }
}
