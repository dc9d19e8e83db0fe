/*
 * Derives two-digit date format patterns from a culture and turns them into localized placeholder
 * strings for display. It also holds small DateTime helpers for week starts, Unix epoch values and
 * moving a date to another year. A null culture falls back to the current UI culture when building
 * patterns.
 */
namespace AlnoNo.Core.Components
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;

	public static class DateTimeExtensions
	{
		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static string GetShortDatePattern(CultureInfo cultureInfo = null)
		{
			if (cultureInfo == null)
				cultureInfo = CultureInfo.CurrentUICulture;

			// Single letters are doubled, and the quadrupled runs this makes from existing pairs
			// collapse back, so d.M.yyyy and dd.MM.yyyy both become dd.MM.yyyy.
			return cultureInfo.DateTimeFormat.ShortDatePattern
				.Replace("d", "dd")
				.Replace("M", "MM")
				.Replace("dddd", "dd")
				.Replace("MMMM", "MM");
		}

		public static string GetShortDateDisplayPattern(CultureInfo cultureInfo = null)
		{
			return GetDateDisplayPattern(GetShortDatePattern(cultureInfo), cultureInfo);
		}

		public static string GetShortDateWithoutYearPattern(CultureInfo cultureInfo = null)
		{
			string pattern = GetShortDatePattern(cultureInfo);
			pattern = pattern.Replace("y", "");
			// Removing the year leaves separators at the edges, which are trimmed: yyyy-MM-dd
			// becomes MM-dd and dd.MM.yyyy becomes dd.MM.
			while (!char.IsLetter(pattern.Last()))
				pattern = pattern.Substring(0, pattern.Length - 1);
			while (!char.IsLetter(pattern.First()))
				pattern = pattern.Substring(1);

			return pattern;
		}

		public static string GetShortDateWithoutYearDisplayPattern(CultureInfo cultureInfo = null)
		{
			return GetDateDisplayPattern(GetShortDateWithoutYearPattern(cultureInfo), cultureInfo);
		}

		private static string GetDateDisplayPattern(string pattern, CultureInfo cultureInfo)
		{
			if (cultureInfo == null)
				cultureInfo = CultureInfo.CurrentUICulture;

			// Month letters become lowercase m, so dd.MM.yyyy reads dd.mm.yyyy before the language
			// letters are swapped in, for example tt.mm.jjjj for German.
			pattern = pattern.Replace("D", "dd");
			pattern = pattern.Replace("M", "mm");
			pattern = pattern.Replace("dddd", "dd");
			pattern = pattern.Replace("mmmm", "mm");

			switch (cultureInfo.TwoLetterISOLanguageName)
			{
				case "de":
					pattern = pattern.Replace("d", "t");
					pattern = pattern.Replace("y", "j");
					break;
				case "es":
					pattern = pattern.Replace("y", "a");
					break;
				case "fr":
					pattern = pattern.Replace("d", "j");
					pattern = pattern.Replace("y", "a");
					break;
				case "it":
					pattern = pattern.Replace("d", "g");
					pattern = pattern.Replace("y", "a");
					break;
				case "nl":
					pattern = pattern.Replace("y", "j");
					break;
			}

			return pattern;
		}

		public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
		{
			// Adding 7 before the modulo keeps the count non-negative: a Sunday with a Monday
			// start gives (7 - 1) % 7 = 6 days back, and the time of day is dropped.
			int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
			return dt.AddDays(-1 * diff).Date;
		}

		public static string ToShortDateWithoutYearString(this DateTime dt, CultureInfo cultureInfo = null)
		{
			string pattern = GetShortDateWithoutYearPattern(cultureInfo);
			return dt.ToString(pattern, cultureInfo);
		}

		public static string ToShortDateWithYearString(this DateTime dt, CultureInfo cultureInfo = null)
		{
			string pattern = GetShortDatePattern(cultureInfo);
			return dt.ToString(pattern, cultureInfo);
		}

		/// <summary>
		/// DateTime subtraction ignores Kind, and Convert.ToInt64 rounds to the nearest whole unit
		/// rather than truncating.
		/// </summary>
		public static long ToEpochMs(this DateTime dt) => Convert.ToInt64((dt - epoch).TotalMilliseconds);

		public static long ToEpoch(this DateTime dt) => Convert.ToInt64((dt - epoch).TotalSeconds);

		public static DateTime ChangeYear(this DateTime dt, int year)
		{
			// Building from January 1 and then adding months and days rolls dates that do not
			// exist in the target year forward, so February 29 moved to 2023 becomes March 1.
			DateTime newDt = new DateTime(year, 1, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, dt.Kind);
			newDt = newDt.AddMonths(dt.Month - 1);
			newDt = newDt.AddDays(dt.Day - 1);
			return newDt;
		}
	}
}
