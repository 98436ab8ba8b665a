/*
 * Turns a UTC sync timestamp into localized relative text (just now, minutes or hours ago,
 * yesterday, or a culture-formatted date), and turns a view duration in seconds into localized
 * hour, minute and second text. The elapsed-time path reads the culture from the localization
 * manager and the time from the overridable GetDateTimeUtcNow. It then checks thresholds from
 * smallest to largest, so the first match wins.
 */
using System;
using System.Globalization;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Core.Utils
{
	public class CustomIntervalFormatter : ICustomIntervalFormatter
	{
		private readonly ILocalizationManager localizationManager;
		private readonly I18n i18n;

		public CustomIntervalFormatter(ILocalizationManager localizationManager, I18n i18n)
		{
			this.localizationManager = localizationManager;
			this.i18n = i18n;
		}

		/// <summary>
		/// Virtual so a subclass can supply a different clock; every elapsed-time calculation in
		/// this class reads the time through it.
		/// </summary>
		public virtual DateTime GetDateTimeUtcNow()
		{
			return DateTime.UtcNow;
		}

		public I18nString GetCustomTranslatedIntervalText(DateTime syncUtcDate)
		{
			var culture = this.localizationManager.CurrentCulture;

			var currentTime = this.GetDateTimeUtcNow();
			// A sync date later than now gives a negative difference, which falls under the
			// two-minute check and reads as just now.
			var difference = currentTime.Subtract(syncUtcDate);

			if (difference < TwoMinutes)
			{
				return this.GetTextForLessThanTwoMinutes();
			}

			if (difference < OneHour)
			{
				return this.GetTextForLessThanOneHour(difference);
			}

			if (difference < OneDay)
			{
				return this.GetTextForLessThanOneDay(difference);
			}

			if (difference < TwoDays)
			{
				return this.GetTextForLessThanTwoDays();
			}

			// The month-day form needs both a span under 365 days and the same calendar year, so a
			// sync in December read in January falls through to the full date.
			if (difference < OneYear && currentTime.Year == syncUtcDate.Year)
			{
				return this.GetTextForLessThanOneYear(syncUtcDate, culture);
			}

			return this.GetTextForMoreThanOneYear(syncUtcDate, culture);
		}

		public I18nString GetViewTimeInterval(double viewTimeInSeconds, bool zeroTimeAllowed = false)
		{
			if (viewTimeInSeconds < 0.0d
				|| (!zeroTimeAllowed && viewTimeInSeconds < double.Epsilon))
			{
				return i18n.ZeroViewTime;
			}

			// Math.Round uses round-half-to-even here, so 2.5 seconds becomes 2 and 3.5 becomes 4.
			int totalViewed = (int)Math.Round(viewTimeInSeconds);

			// no minutes
			if (totalViewed < SecondsInAMinute)
			{
				return i18n.SecondsViewTime(totalViewed);
			}

			// no hours
			if (totalViewed < SecondsInAHour)
			{
				int viewedMinutes = totalViewed / SecondsInAMinute;
				
				// no seconds
				int viewedSeconds = totalViewed % SecondsInAMinute;
				if (viewedSeconds <= 0)
				{
					return i18n.MinutesViewTime(viewedMinutes);
				}

				return i18n.MinutesAndSecondsViewTime(viewedMinutes, viewedSeconds);
			}

			// no seconds
			var viewedHours = totalViewed / SecondsInAHour;
			// Leftover seconds past the hour become rounded minutes: 3690 s gives 1 hour and 1.5
			// minutes, rounded to 2, while 3630 s gives 0.5, rounded to 0, so only the hour is
			// shown.
			var viewedMins = (int)Math.Round(((
				totalViewed % SecondsInAHour) / (double)SecondsInAMinute));

			// no minutes
			if (viewedMins <= 0)
			{
				return i18n.HoursViewTime(viewedHours);
			}

			// add hours & minutes
			return i18n.HoursAndMinutesViewTime(viewedHours, viewedMins);
		}

		private I18nString GetTextForLessThanTwoMinutes()
		{
			return i18n.JustNow;
		}

		private I18nString GetTextForLessThanOneHour(TimeSpan difference)
		{
			// Minutes is the minutes component, which equals the total minutes here because the
			// span is under an hour; 45 minutes 50 seconds reads as 45.
			return i18n.MinutesAgo(difference.Minutes);
		}

		private I18nString GetTextForLessThanOneDay(TimeSpan difference)
		{
			if (difference.Hours != 1)
			{
				return i18n.HoursAgoPlural(difference.Hours);
			}

			return i18n.HourAgoSingular(difference.Hours);
		}

		private I18nString GetTextForLessThanTwoDays()
		{
			return i18n.Yesterday;
		}

		private I18nString GetTextForLessThanOneYear(DateTime syncUtcDate, CultureInfo culture)
		{
			var syncLocalDateTime = syncUtcDate.ToLocalTime();

			var pattern = culture.GetMonthDayPattern();
			return syncLocalDateTime.ToString(pattern, culture).ToStaticI18nString();
		}

		private I18nString GetTextForMoreThanOneYear(DateTime syncUtcDate, CultureInfo culture)
		{
			var syncLocalDateTime = syncUtcDate.ToLocalTime();
			return syncLocalDateTime.ToCultureVariantString(culture).ToStaticI18nString();
		}

		private static readonly TimeSpan TwoMinutes = new TimeSpan(0, 0, 2, 0);
		private static readonly TimeSpan OneHour    = new TimeSpan(0, 1, 0, 0);
		private static readonly TimeSpan OneDay     = new TimeSpan(1, 0, 0, 0);
		private static readonly TimeSpan TwoDays    = new TimeSpan(2, 0, 0, 0);
		private static readonly TimeSpan OneYear    = new TimeSpan(365, 0, 0, 0);
		private const int SecondsInAMinute = 60;
		private const int SecondsInAHour = 3600;
	}
}
