/*
 * Base window for hosted content that switches full screen through the IsInFullScreen dependency
 * property. When turned on, its change callback saves the current WindowState and removes the
 * window chrome; when turned off, it restores the state and the chrome. ShowInFullScreen,
 * ExitFullScreen, ShowOrExitFullScreenOnUIThread and EnterFullScreen (which goes through two
 * hidden buttons) all end by setting that property. LorvinoContent reads and writes through an
 * inner ContentControl when one is the window content. On close, content that is IDisposable is
 * disposed.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using MahApps.Metro.Controls;
using JalleRio.Windows.Desktop.Utils.UI;

namespace JalleRio.Windows.Desktop.Views
{
    public abstract class BrowserContainerWindow : MetroWindow
    {
        public static readonly DependencyProperty IsInFullScreenProperty =
            DependencyProperty.Register("IsInFullScreen", typeof(bool), typeof(BrowserContainerWindow),
                new FrameworkPropertyMetadata(IsInFullScreenPropertyChanged));

        const int WM_LBUTTONDOWN = 513; //0x0201
        const int WM_LBUTTONUP = 514; //0x0202
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Captured on entering full screen and reapplied on exit. It is WindowState.Normal until
        /// the first entry.
        /// </summary>
        WindowState previousWindowState;
        readonly Button ExitFullScreenButton;
        readonly Button EnterFullScreenButton;

        public abstract void FocusOnContent();

        static void IsInFullScreenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool)e.NewValue;
            var oldValue = (bool)e.OldValue;
            if (newValue == oldValue)
            {
                return;
            }

            var window = d as BrowserContainerWindow;
            if (newValue)
            {
                window.previousWindowState = window.WindowState;

                window.SizeToContent = SizeToContent.Manual;
                window.UseNoneWindowStyle = true;

                // Lets the maximized, chromeless window cover the taskbar as well.
                window.IgnoreTaskbarOnMaximize = true;
                window.WindowState = WindowState.Maximized;
            }
            else
            {
                // The state is restored before the chrome comes back, and the title bar is shown
                // afterwards whatever it was before.
                window.WindowState = window.previousWindowState;

                window.IgnoreTaskbarOnMaximize = false;
                window.UseNoneWindowStyle = false;
                window.ShowTitleBar = true;
            }
        }

        public bool IsInFullScreen
        {
            get { return (bool)GetValue(IsInFullScreenProperty); }
            set { SetValue(IsInFullScreenProperty, value); }
        }

        public BrowserContainerWindow()
        {
            // Two hidden buttons for entering and exiting full screen mode
            EnterFullScreenButton = new Button { IsTabStop = false };
            EnterFullScreenButton.Click += ShowInFullScreen;
            EnterFullScreenButton.Visibility = Visibility.Hidden;

            ExitFullScreenButton = new Button { IsTabStop = false };
            ExitFullScreenButton.Click += ExitFullScreen;
            ExitFullScreenButton.Visibility = Visibility.Hidden;

            // Add full screen button to the window
            var grid = new Grid();
            grid.Children.Add(EnterFullScreenButton);
            grid.Children.Add(ExitFullScreenButton);

            // The grid holding the hidden buttons becomes the window's content.
            AddChild(grid);

            Loaded += OnLoaded;
            Closed += OnClosed;
        }

        public object LorvinoContent
        {
            get
            {
                var contentControl = Content as ContentControl;
                // When Content is a ContentControl, the value lives one level down; otherwise
                // Content itself is used.
                return contentControl == null ? Content : contentControl.Content;
            }
            set
            {
                var contentControl = Content as ContentControl;
                if (contentControl != null)
                {
                    contentControl.Content = value;
                }
                else
                {
                    Content = value;
                }
            }
        }

        protected void ShowInFullScreen(object sender, RoutedEventArgs e)
        {
            ShowInFullScreen();
        }

        public void ShowOrExitFullScreenOnUIThread(bool fullscreen)
        {
            if (!CheckAccess())
            {
                // Invoke blocks until the same method has run on the UI thread.
                Dispatcher.Invoke(new Action<bool>(ShowOrExitFullScreenOnUIThread), fullscreen);
                return;
            }
            if (fullscreen)
            {
                ShowInFullScreen();
            }
            else
            {
                ExitFullScreen();
            }
        }

        public void ShowInFullScreen()
        {
            // The property is set only when it differs, so repeated calls do nothing.
            if (!IsInFullScreen)
            {
                IsInFullScreen = true;
            }
        }


        protected void ExitFullScreen(object sender, RoutedEventArgs e)
        {
            ExitFullScreen();
        }

        public void ExitFullScreen()
        {
            if (IsInFullScreen)
            {
                IsInFullScreen = false;
            }
        }


        public void BringToFront()
        {
            this.RestoreAndActivate();
            // The window is restored and activated first, then the subclass moves focus into its
            // content.
            FocusOnContent();
        }

        /// <summary>
        /// Goes through the hidden buttons, whose Click handlers call ShowInFullScreen or
        /// ExitFullScreen.
        /// </summary>
        public void EnterFullScreen(bool toFullSceen)
        {
            if (toFullSceen)
            {
                EnterFullScreenButton.PerformClick();
            }
            else
            {
                ExitFullScreenButton.PerformClick();
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Takes keyboard focus as soon as the window is loaded.
            Focus();
        }

        void OnClosed(object sender, EventArgs e)
        {
            // Content is disposed once the window has closed; anything that is not IDisposable is
            // left alone.
            var content = LorvinoContent as IDisposable;
            if (content != null)
            {
                content.Dispose();
            }
        }
    }
}
