/*
 * Finds the daylight saving start and end dates for a year from a time zone's adjustment rules.
 * The zone is looked up through TimeZoneProvider, either by id or by coordinates.
 */
namespace AlnoNo.Core.Components
{
	using System;
	using System.Globalization;

	public class DaylightSavingTimeProvider
	{
		private readonly TimeZoneProvider _timeZoneProvider;

		public DaylightSavingTimeProvider()
			: this(new TimeZoneProvider())
		{
		}

		public DaylightSavingTimeProvider(TimeZoneProvider timeZoneProvider)
		{
			_timeZoneProvider = timeZoneProvider;
		}

		public DaylightSavingTime ForEurope(int year)
		{
			return ForTimeZone(_timeZoneProvider.GetById("Europe/Berlin"), year);
		}

		public DaylightSavingTime ForUSA(int year)
		{
			return ForTimeZone(_timeZoneProvider.GetById("America/New_York"), year);
		}

		public DaylightSavingTime FromCoordinates(double latitude, double longitude, int year)
		{
			return ForTimeZone(_timeZoneProvider.GetByLocation(latitude, longitude), year);
		}

		public DaylightSavingTime ForTimeZone(TimeZoneInfo timeZoneInfo, int year)
		{
			if (timeZoneInfo == null)
				return null;

			TimeZoneInfo.AdjustmentRule[] rules = timeZoneInfo.GetAdjustmentRules();
			if (rules == null || rules.Length == 0)
				return null;

			// A missing zone or an empty rule list gives null, but a year that no rule covers
			// gives an instance with default dates.
			TimeZoneInfo.AdjustmentRule rule = GetAdjustment(rules, year);
			if (rule == null)
				return new DaylightSavingTime();

			int fromYear = year;
			TimeZoneInfo.TransitionTime start = rule.DaylightTransitionStart;
			DateTime fromDate = GetTransitionDateTime(start, fromYear);

			int toYear = year;
			TimeZoneInfo.TransitionTime end = rule.DaylightTransitionEnd;
			// An end month earlier than the start month means the period crosses the new year, so
			// the end comes from the following year's rule when one exists.
			if (end.Month < start.Month)
			{
				toYear++;
				end = GetAdjustment(rules, toYear)?.DaylightTransitionEnd ?? end;
			}

			DateTime toDate = GetTransitionDateTime(end, toYear);

			return new DaylightSavingTime
			{
				From = fromDate,
				To = toDate
			};
		}

		private static DateTime GetTransitionDateTime(
			TimeZoneInfo.TransitionTime transition,
			int year)
		{
			// Only the date is built; the transition's time of day is dropped.
			if (transition.IsFixedDateRule)
				return new DateTime(year, transition.Month, transition.Day);

			Calendar calendar = CultureInfo.CurrentCulture.Calendar;
			// Week 5 means the last such weekday. For the last Sunday of October 2024, 29 + (0 - 2
			// + 7) % 7 = 34 exceeds 31 and steps back to 27.
			int firstDayOfWeek = (transition.Week * 7) - 6;
			int targetDayOfWeek = (int)transition.DayOfWeek;
			int firstDayOfMonth = (int)calendar.GetDayOfWeek(new DateTime(year, transition.Month, 1));
			int day = firstDayOfWeek + (targetDayOfWeek - firstDayOfMonth + 7) % 7;
			if (day > calendar.GetDaysInMonth(year, transition.Month))
				day -= 7;

			return new DateTime(year, transition.Month, day);
		}

		private static TimeZoneInfo.AdjustmentRule GetAdjustment(
			TimeZoneInfo.AdjustmentRule[] adjustments,
			int year)
		{
			foreach (TimeZoneInfo.AdjustmentRule adjustment in adjustments)
			{
				// Matches by calendar year only and returns the first rule whose span touches that
				// year.
				if (adjustment.DateStart.Year <= year && adjustment.DateEnd.Year >= year)
					return adjustment;
			}

			return null;
		}
	}
}
