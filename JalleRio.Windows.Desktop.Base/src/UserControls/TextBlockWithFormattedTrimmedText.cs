/*
 * Sets its Text to TextStringFormat applied to TextToTrim. When trimming is on, it drops
 * characters from the end of the argument and appends "..." until the formatted result fits the
 * parent's width. The text is recomputed when TextToTrim or TextStringFormat change and whenever
 * the parent resizes. The resize handler is attached once, on the first Loaded. Before that point,
 * or when either input is null or empty, FallbackText is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class TextBlockWithFormattedTrimmedText : TextBlock
    {
        /// <summary>
        /// The logical parent captured at the first Loaded. It stays null when the parent is not a
        /// FrameworkElement, and then only FallbackText is ever shown.
        /// </summary>
        private FrameworkElement container;

        public static readonly DependencyProperty FallbackTextProperty =
                DependencyProperty.Register(nameof(FallbackText), typeof(string), typeof(TextBlockWithFormattedTrimmedText));

        public static readonly DependencyProperty TextToTrimProperty = DependencyProperty.Register(
                nameof(TextToTrim), typeof(string), typeof(TextBlockWithFormattedTrimmedText), new PropertyMetadata(OnTextToTrimChanged));

        public static readonly DependencyProperty TextStringFormatProperty = DependencyProperty.Register(
                nameof(TextStringFormat), typeof(string), typeof(TextBlockWithFormattedTrimmedText), new PropertyMetadata(TextStringFormatChanged));

        /// <summary>
        /// The default is true. There is no change callback, so a new value takes effect only at
        /// the next text update.
        /// </summary>
        public static readonly DependencyProperty ShouldTrimTextProperty = DependencyProperty.Register(
                nameof(ShouldTrimText), typeof(bool), typeof(TextBlockWithFormattedTrimmedText), new PropertyMetadata(true));

        public string FallbackText
        {
            get { return (string)GetValue(FallbackTextProperty); }
            set { SetValue(FallbackTextProperty, value); }
        }

        private static void OnTextToTrimChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TextBlockWithFormattedTrimmedText)?.UpdateText();
        }

        public string TextToTrim
        {
            get { return (string)GetValue(TextToTrimProperty); }
            set { SetValue(TextToTrimProperty, value); }
        }

        private static void TextStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TextBlockWithFormattedTrimmedText)?.UpdateText();
        }

        public string TextStringFormat
        {
            get { return (string)GetValue(TextStringFormatProperty); }
            set { SetValue(TextStringFormatProperty, value); }
        }

        public bool ShouldTrimText
        {
            get { return (bool)GetValue(ShouldTrimTextProperty); }
            set { SetValue(ShouldTrimTextProperty, value); }
        }

        public TextBlockWithFormattedTrimmedText()
        {
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooking here makes the parent capture and resize wiring happen once, even if the
            // control is loaded again.
            Loaded -= OnLoaded;
            container = Parent as FrameworkElement;
            if (container == null)
            {
                return;
            }

            // A weak handler keeps the parent's event from holding this element alive.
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
            if (string.IsNullOrEmpty(TextToTrim) ||
                string.IsNullOrEmpty(TextStringFormat) ||
                container == null)
            {
                Text = FallbackText;
                return;
            }

            var textToTrim = TextToTrim;
            var trimmedText = textToTrim;

            if (!ShouldTrimText)
            {
                Text = string.Format(TextStringFormat, trimmedText);
                return;
            }

            // The available width is the parent's ActualWidth minus this element's own margin and
            // padding.
            var width = container.ActualWidth - Margin.Left - Margin.Right - Padding.Left - Padding.Right;
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            // For example, with the format "Name: {0}" and the argument "Document", each pass
            // measures, then shortens to "Documen...", "Docume..." and so on, until the result is
            // narrower than the available width.
            while (true)
            {
                var formattedText = new FormattedText(
                        string.Format(TextStringFormat, trimmedText),
                        System.Globalization.CultureInfo.CurrentUICulture,
                        FlowDirection,
                        typeface,
                        FontSize,
                        Foreground);

                // The empty-argument check ends the loop even when nothing fits, which leaves the
                // format applied to "..." alone.
                if (formattedText.Width < width || textToTrim.Length == 0)
                    break;

                textToTrim = textToTrim.Substring(0, textToTrim.Length - 1);
                trimmedText = textToTrim + "...";
            }

            Text = string.Format(TextStringFormat, trimmedText);
        }

    }
}
