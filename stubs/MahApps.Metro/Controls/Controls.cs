// Stand-in for the MahApps.Metro WPF control library, which no registry here serves; written from the project's callers: see README.md.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Progress bar of the Metro style; the WPF progress bar does the work.
    /// </summary>
    public class MetroProgressBar : ProgressBar
    {
    }

    /// <summary>
    /// Button with a drop-down list of further choices (its items).
    /// </summary>
    public class SplitButton : ItemsControl
    {
    }

    /// <summary>
    /// Content control that fades new content in.
    /// </summary>
    public class TransitioningContentControl : ContentControl
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromSeconds(0.3)));
        }
    }
}
