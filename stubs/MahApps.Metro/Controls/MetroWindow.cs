// Stand-in for the MahApps.Metro WPF control library, which no registry here serves; written from the project's callers: see README.md.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Window with the chrome switches the project sets. The OS chrome goes away when the window
    /// has no title bar, uses no window style or is transparent (WPF requires WindowStyle.None then);
    /// the colours follow the theme applied by ThemeManager.
    /// </summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowTitleBarProperty =
            DependencyProperty.Register("ShowTitleBar", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true, ChromeChanged));

        public static readonly DependencyProperty UseNoneWindowStyleProperty =
            DependencyProperty.Register("UseNoneWindowStyle", typeof(bool), typeof(MetroWindow), new PropertyMetadata(false, ChromeChanged));

        public static readonly DependencyProperty IgnoreTaskbarOnMaximizeProperty =
            DependencyProperty.Register("IgnoreTaskbarOnMaximize", typeof(bool), typeof(MetroWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register("GlowBrush", typeof(Brush), typeof(MetroWindow), new PropertyMetadata(null));

        static MetroWindow()
        {
            AllowsTransparencyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(false, ChromeChanged));
        }

        public MetroWindow()
        {
            SetResourceReference(BackgroundProperty, ThemeManager.WindowBackgroundKey);
            SetResourceReference(ForegroundProperty, ThemeManager.WindowForegroundKey);
        }

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        public bool UseNoneWindowStyle
        {
            get { return (bool)GetValue(UseNoneWindowStyleProperty); }
            set { SetValue(UseNoneWindowStyleProperty, value); }
        }

        /// <summary>
        /// A window without OS chrome covers the taskbar when maximized, which is what this asks for.
        /// </summary>
        public bool IgnoreTaskbarOnMaximize
        {
            get { return (bool)GetValue(IgnoreTaskbarOnMaximizeProperty); }
            set { SetValue(IgnoreTaskbarOnMaximizeProperty, value); }
        }

        /// <summary>
        /// Brush of the glow around the window; this stand-in draws no glow.
        /// </summary>
        public Brush GlowBrush
        {
            get { return (Brush)GetValue(GlowBrushProperty); }
            set { SetValue(GlowBrushProperty, value); }
        }

        private static void ChromeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (MetroWindow)d;
            window.WindowStyle = window.UseNoneWindowStyle || !window.ShowTitleBar || window.AllowsTransparency
                ? WindowStyle.None
                : WindowStyle.SingleBorderWindow;
        }
    }
}
