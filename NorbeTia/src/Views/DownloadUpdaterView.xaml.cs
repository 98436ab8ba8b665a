using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using MahApps.Metro.Controls;
using System.Windows.Media.Animation;

namespace NorbeTia.Views
{
    /// <summary>
    /// Interaction logic for DownloadUpdater.xaml
    /// </summary>
    /// <remarks>
    /// Currently the background window isn't active so animation on its close has no effect thus
    /// its BeginAnimation OnClosing is not active from which it could be completed and window still closed eventually.
    /// </remarks>
    public partial class DownloadUpdaterView : MetroWindow
    {
        /// <summary>
        /// Set only when the fade-out ends, so the second Close call goes through instead of
        /// starting a new fade.
        /// </summary>
        private bool closeStoryBoardCompleted = false;

        public DownloadUpdaterView()
        {
            InitializeComponent();

            AllowsTransparency = true;
        }

        /// <summary>
        /// The first close is cancelled and runs a 0.5 s fade from opacity 1 to 0; when the fade
        /// completes, the window closes for real.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Any cancel already set by a base or closing handler is respected, and no fade starts
            // then.
            if (!e.Cancel && closeStoryBoardCompleted == false)
            {
                // The glow brush is removed so that no glow stays visible while the window fades.
                GlowBrush = null;

                var pushCloseBtnAnimation = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(0.5));
                pushCloseBtnAnimation.Completed += (s, _) =>
                {
                    closeStoryBoardCompleted = true;
                    Close();
                };
                BeginAnimation(OpacityProperty, pushCloseBtnAnimation);

                e.Cancel = true;
            }
        }
    }
}
