/*
 * Computes a context-menu width from the bound strings. Each string is measured as one line in a
 * throwaway MenuItem's default font at FontSize, then padded with both margins. The widest result
 * is returned.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ContextMenuWidthMultiConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Never displayed; it only supplies the default font family, style, weight, stretch and
        /// brush used for measuring.
        /// </summary>
        private readonly MenuItem ProxyMenuItem = new MenuItem();

        public int RightMargin { get; set; }

        public int LeftMargin { get; set; }

        public int FontSize { get; set; }

        public int DefaultSize { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var items = values.OfType<string>();
            if (!items.Any())
            {
                // Boxed as an int, unlike the double that the measuring path returns. This runs
                // when no bound value is a string, including when every value is null.
                return DefaultSize; // Use a default value if we can't determine anything
            }

            // E.g. text widths 90 and 120 with LeftMargin 10 and RightMargin 20 give 150.
            return items.Max(x => this.MeasureItem(x));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private double MeasureItem(string text)
        {
            // Trimming is off and no MaxTextWidth is set, so Width is the full single-line width
            // of the text.
            var formattedText = new FormattedText(
                text,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(
                    ProxyMenuItem.FontFamily,
                    ProxyMenuItem.FontStyle,
                    ProxyMenuItem.FontWeight,
                    ProxyMenuItem.FontStretch),
                FontSize,
                ProxyMenuItem.Foreground,
                new NumberSubstitution(),
                TextFormattingMode.Display)
            {
                Trimming = TextTrimming.None
            };

            // Simple single-line text captions should be enough
            return formattedText.Width + this.RightMargin + this.LeftMargin;
        }
    }
}
