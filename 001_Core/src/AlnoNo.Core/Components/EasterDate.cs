/*
 * Computes Easter Sunday for a year with integer arithmetic and converts between dates and day
 * offsets from it, which are negative before Easter.
 */
namespace AlnoNo.Core.Components
{
	using System;

	public static class EasterDate
	{
		public static short CalculateDayOffset(DateTime date)
		{
			date = date.Date;
			DateTime easter = CalculateEaster(date.Year);
			return (short)date.Subtract(easter).Days;
		}

		public static DateTime GetDate(int dayOffset, int year = default(int))
		{
			if (year <= 0)
				year = DateTime.Now.Year;

			DateTime easter = CalculateEaster(year);
			return easter.AddDays(dayOffset);
		}

		public static DateTime CalculateEaster(int year)
		{
			int a = year % 19;
			int b = year / 100;
			int c = (b - (b / 4) - (((8 * b) + 13) / 25) + (19 * a) + 15) % 30;
			int d = c - ((c / 28) * (1 - ((c / 28) * (29 / (c + 1))) * ((21 - a) / 11)));
			int e = d - ((year + (year / 4) + d + 2 - b + (b / 4)) % 7);
			// For 2024, e is 3, which gives month 3 and day 3 + 28 = 31, so March 31.
			int month = 3 + ((e + 40) / 44);
			int day = e + 28 - (31 * (month / 4));

			return new DateTime(year, month, day);
		}
	}
}
