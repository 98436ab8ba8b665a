/*
 * Formats a resource string, named by the converter parameter, with the bound values as arguments,
 * in the culture of the first bound CultureInfo.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using JalleRio.Windows.Desktop.Properties;

    public class MultipleStringFormatConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var cultureInfo = values.OfType<CultureInfo>().FirstOrDefault();
            var str = Resources.ResourceManager.GetString(parameter.ToString(), cultureInfo);
            // CultureInfo values are removed before formatting, so placeholders count only the
            // other values. With no CultureInfo, lookup and formatting use the thread's current
            // cultures.
            return string.Format(cultureInfo, str, values.Where(x => !(x is CultureInfo)).ToArray());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
