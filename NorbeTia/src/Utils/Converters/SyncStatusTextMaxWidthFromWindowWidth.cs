/*
 * Converts a window width into a maximum width for the sync status text: half the width minus two
 * fixed pixel reserves.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace NorbeTia.Utils.Converters
{
    public class SyncStatusTextMaxWidthFromWindowWidth : IValueConverter
    {
        private double controlsFromTheRight = 150+100;

        private double halfOfTheNewLorvinoButtonInWithTheLongestText = 100+10;

        /// <summary>
        /// Example: a width of 1000 gives 500 − 250 − 110 = 140. The value must be a boxed double,
        /// or the cast throws. Widths below 720 give a negative result.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value / 2.0 - controlsFromTheRight - halfOfTheNewLorvinoButtonInWithTheLongestText;
        }

        /// <summary>
        /// One-way converter: binding back from the target throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
