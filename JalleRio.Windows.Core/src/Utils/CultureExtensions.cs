using System;
using System.Globalization;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Culture-dependent text for dates and for the logs.
    /// </summary>
    public static class CultureExtensions
    {
        /// <summary>
        /// The culture's name as logged, e.g. "en-US".
        /// </summary>
        public static string LoggableName(this CultureInfo culture)
        {
            return culture.Name;
        }

        public static string GetMonthDayPattern(this CultureInfo culture)
        {
            return culture.DateTimeFormat.MonthDayPattern;
        }

        /// <summary>
        /// The date in the culture's short date form.
        /// </summary>
        public static string ToCultureVariantString(this DateTime dateTime, CultureInfo culture)
        {
            return dateTime.ToString("d", culture);
        }
    }
}
