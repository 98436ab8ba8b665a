/*
 * Animates a progress bar's Value toward a target set through the ProgressValue dependency
 * property. Setting ProgressValue runs the static change callback, which hands off to the instance
 * method. That method stops any running storyboard and starts a DoubleAnimation from the bar's
 * current Value to the new target. Targets of zero or below skip the animation and assign Value
 * directly. The storyboard field holds the latest animation, so each new target replaces the one
 * before it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using JalleRio.Windows.Core.ViewModels;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class AnimatedProgressBar : MahApps.Metro.Controls.MetroProgressBar
    {
        private Storyboard storyboard;

        public AnimatedProgressBar()
            : base()
        {
        }
        
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(AnimatedProgressBar), new PropertyMetadata(ProgressValueChanged));

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        private static void ProgressValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var progressLorvinoCard = sender as AnimatedProgressBar;

            if (progressLorvinoCard != null)
            {
                progressLorvinoCard.ProgressValueChanged();
            }
        }

        private void ProgressValueChanged()
        {
            // Value is read before Stop because stopping a storyboard drops its animated value.
            // Reading it first lets the new animation start where the bar is drawn, not jump back
            // to the base value.
            double currentValue = Value;

            if (storyboard != null)
            {
                storyboard.Stop();
            }

            double newValue = ProgressValue;

            if (newValue > 0)
            {
                var animation = new DoubleAnimation
                {
                    From = currentValue,
                    To = newValue,
                    Duration = newValue == 100 ? LorvinoCardViewModel.ProgressAnimationTo100Duration : LorvinoCardViewModel.ProgressAnimationDuration
                };
                Storyboard.SetTarget(animation, this);
                Storyboard.SetTargetProperty(animation, new PropertyPath(RangeBase.ValueProperty));

                storyboard = new Storyboard();
                storyboard.Children.Add(animation);
                storyboard.Begin();
            }
            else
            {
                // A target of zero or below resets the bar at once with no animation, after any
                // running storyboard has been stopped above.
                Value = newValue;
            }
        }

    }
}
