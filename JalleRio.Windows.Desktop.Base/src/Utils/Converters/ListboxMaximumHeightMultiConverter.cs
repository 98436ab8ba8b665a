/*
 * Computes the height left for a list box as the first bound double minus every other bound double
 * minus TotalPadding, clamped at zero. It returns 0 whenever the inputs are too few or not all
 * doubles.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
    public class ListboxMaximumHeightMultiConverter : IMultiValueConverter
    {
        public double TotalPadding { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length >= 2)
                {
                    if (values.All(value => value is double))
                    {
                        // For example, values 500, 120 and 80 with TotalPadding 20 give 500-200-20
                        // = 280. A negative remainder becomes 0.
                        return Math.Max((double) values[0] - values.Skip(1).Sum(x => (double) x) - TotalPadding, 0);
                    }
                }
            }
            catch
            {
            }

            return 0d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Backward conversion is not supported");
        }
    }
}
