/*
 * Reduces a name to upper-case initials. The name is split on dots and spaces; a single part gives
 * one letter, and several parts give the first letters of the first and last parts.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class NameToFirstLettersConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (!(value is string))
                {
                    return null;
                }

                // Empty pieces are dropped, so "ann..lee" yields two parts.
                var names = (value as string).Split('.').SelectMany(t => t.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries));
                int nameCount = names.Count();
                if (nameCount == 1)
                {
                    return names.First().Length > 0 ? names.First().Substring(0, 1).ToUpperInvariant() : null;
                }

                // Each step keeps only current's first letter, so the result is always the first
                // and last initials; e.g. "Mary Ann Smith" gives "MS". Empty or blank input has no
                // parts, so Aggregate throws and the catch returns null.
                string result = names.Aggregate((current, next) => current.Substring(0, 1) + next.Substring(0, 1)).ToUpperInvariant();
                return result.Length > 2 ? string.Concat(result.First(), result.Last()) : result;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
