using System;
using System.Globalization;
using System.Windows.Data;
namespace NorbeTia.Utils.Converters
{
    /// <summary>
    /// True when the bound value equals the converter parameter, e.g. to check the radio button of
    /// the selected privacy level. Bindings through it are one-way.
    /// </summary>
    public class EqualsParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
