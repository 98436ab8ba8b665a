/*
 * Subtracts the second and later bound numbers, and a numeric converter parameter, from the first
 * value, falling back to 400.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Calculates the first argument minus the other arguments
    /// </summary>
    public class RemainderMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double extraOffset = 0;
                // Parses each value's text in the current culture; a null value or non-numeric
                // text throws and gives 400.
                double[] args = values.Select(t => double.Parse(t.ToString())).ToArray();
                // A missing or non-numeric parameter leaves the offset at 0.
                double.TryParse(parameter as string, out extraOffset);
                if (args.Length == 0)
                {
                    // Returned as an int, not a double.
                    return 400;
                }

                if (args.Length == 1)
                {
                    return args[0] - extraOffset;
                }

                // E.g. values 500, 120 and 80 with parameter "10": 500 − 120 − 80 − 10 = 290.
                var result = args[0];
                for (int i = 1; i < args.Length; i++)
                {
                    result -= args[i];
                }

                return result -extraOffset;
            }
            catch
            {
                return 400;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
