/*
 * Builds a Rect from exactly four bound doubles, in the order x, y, width and height. Any other
 * count or type, or a null array, yields Rect.Empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
    public class RectConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 4
                && values[0] is double x && values[1] is double y
                && values[2] is double width && values[3] is double height)
            {
                return new Rect(x, y, width, height);
            }

            return Rect.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
