/*
 * Computes TextToShow from TextToTrim by shortening it from the inside with an ellipsis, using
 * TextBlockHelper.TrimTextFromInsideIfNeeded. It writes TextToShow, not Text. The value is
 * recomputed when TextToTrim changes and each time the parent resizes; the resize handler is
 * attached once, on the first Loaded, through a weak event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JalleRio.Windows.Desktop.Helpers;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class TextBlockWithInsideEllipsisTrimm : TextBlock
    {
        public const string Ellipsis = "...";

        public static readonly DependencyProperty TextToTrimProperty = DependencyProperty.Register(
                nameof(TextToTrim), typeof(string), typeof(TextBlockWithInsideEllipsisTrimm),
                new FrameworkPropertyMetadata(string.Empty, TextToTrimPropertyChangedCallback));

        public static readonly DependencyProperty TextToShowProperty = DependencyProperty.Register(
                nameof(TextToShow), typeof(string), typeof(TextBlockWithInsideEllipsisTrimm),
                new FrameworkPropertyMetadata(string.Empty));

        private FrameworkElement container;


        public TextBlockWithInsideEllipsisTrimm()
        {
            Loaded += TextblockInsideEllipsisTrimming_Loaded;
        }

        public string TextToShow
        {
            get { return (string)GetValue(TextToShowProperty); }
            set { SetValue(TextToShowProperty, value); }
        }

        public string TextToTrim
        {
            get { return (string)GetValue(TextToTrimProperty); }
            set { SetValue(TextToTrimProperty, value); }
        }


        private void TextblockInsideEllipsisTrimming_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooking makes the parent capture and handler registration run only once.
            Loaded -= TextblockInsideEllipsisTrimming_Loaded;
            container = Parent as FrameworkElement;
            if (container == null)
            {
                return;
            }

            WeakEventManager<FrameworkElement, SizeChangedEventArgs>.AddHandler(
                    container, nameof(FrameworkElement.SizeChanged), Container_SizeChanged);
            UpdateText();
        }

        private void Container_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateText();
        }

        private void UpdateText()
        {
            // Each early return leaves TextToShow at its last value, which is empty at start. A
            // blank TextToTrim therefore does not clear earlier output.
            if (container == null || string.IsNullOrWhiteSpace(TextToTrim))
            {
                return;
            }

            var containerWidth = container.ActualWidth;
            // A parent that has not been laid out yet reports a width of 0, so the update waits
            // for the SizeChanged event that follows layout.
            if (containerWidth <= 0)
            {
                return;
            }

            // The width left after margin and padding only decides whether to proceed. The helper
            // still receives the parent's full ActualWidth.
            if (containerWidth - Margin.Left - Margin.Right - Padding.Left - Padding.Right <= 0)
            {
                return;
            }

            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            TextToShow = TextBlockHelper.TrimTextFromInsideIfNeeded(
                    TextToTrim, containerWidth, typeface, FontSize, Foreground);
        }

        private static void TextToTrimPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TextBlockWithInsideEllipsisTrimm)?.UpdateText();
        }
    }
}
