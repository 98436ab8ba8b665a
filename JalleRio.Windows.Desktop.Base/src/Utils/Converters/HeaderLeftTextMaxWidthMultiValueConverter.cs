/*
 * Limits the width of the header's left text. It takes half the room left after the new button and
 * the right controls' margin, minus a 40-unit gap.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;

    internal class HeaderLeftTextMaxWidthMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        private const double MarginFromNewButton = 40;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length == 3)
                {
                    double centerControlsWidth = (double)values[0];
                    double newButtonWidth = (double)values[1];
                    Thickness rightControlsMargin = (Thickness)values[2];

                    // E.g. center 800, button 100, right margin 60: (800 − 100 − 60) / 2 − 40 =
                    // 280. Narrow inputs can give a negative result, which is not clamped.
                    return (centerControlsWidth - newButtonWidth - rightControlsMargin.Right) / 2 - MarginFromNewButton;
                }
            }
            catch
            {
            }
            // Used when there are not three values, or when a value is not the expected boxed
            // type, such as UnsetValue.
            return 200d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
