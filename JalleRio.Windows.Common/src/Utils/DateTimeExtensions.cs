/*
 * Date and time helpers built on the NodaTime TZDB provider. They convert between UTC and a named
 * zone's wall clock, with Budapest wrappers on top, and parse two fixed invariant formats with a
 * MinValue fallback. They also count milliseconds or seconds from the start of 1970, check today
 * and yesterday against the local clock, and format and parse in the round-trip "O" form. The zone
 * conversions catch every exception and return their input unchanged, so an unknown zone id or a
 * DateTime of the wrong Kind silently gives no conversion.
 */
using System;
using System.Globalization;
using NodaTime;

namespace JalleRio.Windows.Common.Utils
{
    public static class DateTimeExtensions
    {
        public static readonly DateTime DefaultFallbackDate = DateTime.MinValue;

        public const string DateFormat = "yyyy-MM-dd";
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.ffffff";

        private const string RoundTripDateTimeFormat = "O";
        /// <summary>
        /// Has Kind Unspecified, and DateTime subtraction ignores Kind, so the epoch helpers count
        /// from midnight of that day in whatever clock the given value is in.
        /// </summary>
        private static readonly DateTime BaseReferenceDate = new DateTime(1970, 1, 1);
        private const string BudapestTimeZoneId = "Europe/Budapest";

        public static DateTime NowBudapestLocalTime()
        {
            // Uses UtcNow because UtctoLocal only converts values whose Kind is Utc.
            return DateTime.UtcNow.ToBudapestTimeZoneFromUtc();
        }

        public static DateTime FromBudapestTimeZoneToUtc(this DateTime time)
        {
            return time.LocaltoUtc(BudapestTimeZoneId);
        }

        public static DateTime ToBudapestTimeZoneFromUtc(this DateTime time)
        {
            return time.UtctoLocal(BudapestTimeZoneId);
        }

        public static DateTime LocaltoUtc(this DateTime dateTime, string timeZoneId)
        {
            try
            {
                // FromDateTime ignores the Kind, so the value is taken as wall-clock time in the
                // named zone.
                var localDateTime = LocalDateTime.FromDateTime(dateTime);
                // AtLeniently handles clock changes in two ways. A wall time skipped by a forward
                // change is shifted forward by the gap. An ambiguous time after a backward change
                // resolves to its earlier occurrence.
                var zonedDateTime = DateTimeZoneProviders.Tzdb[timeZoneId].AtLeniently(localDateTime);
                return zonedDateTime.ToDateTimeUtc();
            }
            catch
            {
                // An unknown zone id ends up here, and the input comes back unconverted.
                return dateTime;
            }
        }

        public static DateTime UtctoLocal(this DateTime dateTime, string timeZoneId)
        {
            try
            {
                // Throws unless dateTime.Kind is Utc; the catch below then returns the input
                // unchanged.
                var instant = Instant.FromDateTimeUtc(dateTime);
                var zone = DateTimeZoneProviders.Tzdb[timeZoneId];

                var zonedDateTime = instant.InZone(zone);
                // The result has Kind Unspecified and holds the zone's wall-clock time.
                return zonedDateTime.ToDateTimeUnspecified();
            }
            catch
            {
                return dateTime;
            }
        }

        private static bool TryParseAsDateTime(string dateTimeString, out DateTime dateTime)
        {
            return DateTime.TryParseExact(dateTimeString, DateTimeFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out dateTime);
        }

        private static bool TryParseAsDate(string dateString, out DateTime dateTime)
        {
            return DateTime.TryParseExact(dateString, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out dateTime);
        }

        public static bool CanParseAs(this string dateString, string format)
        {
            return DateTime.TryParseExact(dateString, format, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out DateTime _);
        }

        public static DateTime GetDateTimeWithDateSupport(this string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime))
            {
                return DefaultFallbackDate;
            }

            DateTime parsedDateTime;
            // The full date-time format is tried before the date-only one. A date-only string
            // parses to midnight, and anything else falls back to DefaultFallbackDate.
            if (TryParseAsDateTime(dateTime, out parsedDateTime))
            {
                return parsedDateTime;
            }
            if (TryParseAsDate(dateTime, out parsedDateTime))
            {
                return parsedDateTime;
            }

            return DefaultFallbackDate;
        }

        public static double ToMillisecondsFrom1970(this DateTime dateTime)
        {
            return (dateTime - BaseReferenceDate).TotalMilliseconds;
        }

        public static DateTime ToDateTimeFromMilliseconds(this double millisecondsFrom1970)
        {
            return BaseReferenceDate.Add(TimeSpan.FromMilliseconds(millisecondsFrom1970));
        }

        public static DateTime ToDateTimeFromSeconds(this double secondsFrom1970)
        {
            return BaseReferenceDate.Add(TimeSpan.FromSeconds(secondsFrom1970));
        }

        public static double ToBudapestLocalTimeInSecondsFrom1970FromUtcDateTime(this DateTime utcDateTime)
        {
            // The count includes the Budapest offset for that instant, because the wall-clock time
            // is measured from the Unspecified 1970 base.
            return (utcDateTime.ToBudapestTimeZoneFromUtc() - BaseReferenceDate).TotalSeconds;
        }

        public static bool IsToday(this DateTime dateTime)
        {
            // Compares calendar dates against the local clock without converting dateTime, so a
            // UTC value is judged by its own UTC date.
            DateTime today = DateTime.Now;
            return dateTime.Date == today.Date;
        }

        public static bool IsYesterday(this DateTime dateTime)
        {
            DateTime today = DateTime.Now;
            return dateTime.Date == today.Date.Subtract(TimeSpan.FromDays(1));
        }

        public static DateTime ToRoundTripCultureInvariantDateTime(this string dateTimeString)
        {
            // RoundtripKind restores the Kind from the string: a trailing Z gives Utc, an offset
            // gives Local and no suffix gives Unspecified. Text not in "O" form throws
            // FormatException.
            return DateTime.ParseExact(
                dateTimeString,
                RoundTripDateTimeFormat,
                CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind);
        }

        public static string ToCultureInvariantRoundTripFormattedString(this DateTime dateTime)
        {
            // Emits seven fractional digits and the Kind marker, which
            // ToRoundTripCultureInvariantDateTime reads back.
            return dateTime.ToString(RoundTripDateTimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
