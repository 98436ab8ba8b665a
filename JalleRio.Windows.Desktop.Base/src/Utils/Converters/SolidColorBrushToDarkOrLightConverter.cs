/*
 * Classifies a solid brush as dark when R+G+B is below 384, an average under 128. CheckIfDarkColor
 * chooses whether the converter reports dark (true) or light (false). The file also holds the
 * string hash used for collaborator colors.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
    public static class CollaboratorExtensions
    {
        /// <summary>
        /// Computes acc*31 + char for each character, wrapping on int overflow. An empty string
        /// gives 0 and "ab" gives 3105.
        /// </summary>
        public static int GetHash(this string s) => s.Select(x => (int) x).Aggregate(0, (acc, x) => (acc << 5) - acc + x);

    }
    
    public class SolidColorBrushToDarkOrLightConverter : IValueConverter
    {
        public bool CheckIfDarkColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SolidColorBrush brush)
            {
                var colorSum = brush.Color.R + brush.Color.G + brush.Color.B;
                var isDarkColor = colorSum < 384;
                // With CheckIfDarkColor true the result is isDarkColor. With it false the XOR
                // inverts the result, so it reports a light color.
                return isDarkColor ^ !CheckIfDarkColor;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
