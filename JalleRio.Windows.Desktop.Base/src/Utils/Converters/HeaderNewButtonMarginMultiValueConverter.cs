/*
 * Returns a right margin for the header's new button. It is non-zero only when half the header
 * width cannot fit the right controls plus half the button and a 20-unit gap.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;

    public class HeaderNewButtonMarginMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        private static readonly Thickness DefaultMargin = new Thickness(0);
        private const double MarginFromRightControls = 20;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length == 3)
                {
                    double newButtonWidth = (double)values[0];
                    double headerWidth = (double)values[1];
                    double rightControlsWidth = (double)values[2];

                    // result < 0 means we have to move the HB header.
                    double result = headerWidth / 2 - rightControlsWidth - (newButtonWidth / 2 + MarginFromRightControls);
                    // E.g. header 600, right controls 250, button 100: 300 − 250 − (50 + 20) =
                    // −20, so the margin becomes (0, 0, 40, 0), twice the shortfall.
                    if (result < 0)
                    {
                        return new Thickness(0, 0, -result * 2, 0);
                    }
                }
            }
            catch
            {
            }

            // Covers enough room, a wrong value count and any value that is not a boxed double.
            return DefaultMargin;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
