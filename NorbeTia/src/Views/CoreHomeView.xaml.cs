/*
 * Drives the sidebar from the view model: each value from IsSidebarOpenObservable animates the
 * sidebar open or closed. Any mouse-down in ActiveItem asks the view model to close the sidebar.
 * Each animation stops the previous storyboard and animates SidebarContent.Width over 0.4 seconds
 * with an ease-out circle curve, starting from the current width.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Views;

namespace NorbeTia.Views
{
    /// <summary>
    /// Interaction logic for CoreHomeView.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry", Justification = "Pattern")]
    public partial class CoreHomeView : HomeView
    {
        /// <summary>
        /// Set again on every DataContext change, and null when the new context is not an
        /// IHomeViewModel.
        /// </summary>
        private IHomeViewModel homeViewModel;

        // The last storyboard applied if any:
        private Storyboard storyboard;

        public CoreHomeView()
        {
            InitializeComponent();

            DataContextChanged += (s, e) =>
            {
                homeViewModel = DataContext as IHomeViewModel;

                if (homeViewModel == null)
                {
                    return;
                }

                // true opens the sidebar and false closes it, each with an animation.
                homeViewModel.IsSidebarOpenObservable.Subscribe(isSidebarOpen =>
                {
                    if (isSidebarOpen)
                    {
                        OpenSidebarWithAnimation();
                    }
                    else
                    {
                        CloseSidebarWithAnimation();
                    }
                });
            };

            // On any click into the home view, if the sidebar is open close it:
            ActiveItem.AddHandler(MouseDownEvent, new RoutedEventHandler((s, e) =>
            {
                // Registered with handledEventsToo set to true, so it fires even when a child
                // control has already handled the mouse-down.
                homeViewModel.CloseSidebar();
            }), true);
        }

        private void CloseSidebarWithAnimation()
        {
            // Starts from the current actual width, so closing partway through an opening
            // continues from where the sidebar is.
            AnimateSidebar(SidebarContent.ActualWidth, SidebarClosedWidth);
        }

        private void OpenSidebarWithAnimation()
        {
            // Measuring with unlimited space makes DesiredSize.Width the content's natural width,
            // which becomes the open target.
            SidebarInsideContent.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            AnimateSidebar(SidebarContent.ActualWidth, SidebarInsideContent.DesiredSize.Width);
        }

        private void AnimateSidebar(double @from, double to)
        {
            if (storyboard != null)
            {
                // Stop previously starting animations for the case a new animation is requested
                // before the previous one finished
                storyboard.Stop();
            }

            var animation = new DoubleAnimation
            {
                From = @from,
                To = to,
                Duration = new Duration(TimeSpan.FromSeconds(0.4)),
                EasingFunction = new CircleEase { EasingMode = EasingMode.EaseOut }
            };

            // The animation sets Width on SidebarContent, and the storyboard is kept so the next
            // call can stop it.
            Storyboard.SetTarget(animation, SidebarContent);
            Storyboard.SetTargetProperty(animation, new PropertyPath(WidthProperty));

            storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            storyboard.Begin();
        }
    }
}
