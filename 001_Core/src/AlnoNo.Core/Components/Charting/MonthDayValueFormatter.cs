/*
 * Turns a day offset from a fixed reference date into a chart axis label, with less detail for
 * wide ranges.
 */
using System;
using System.Globalization;

namespace AlnoNo.Core.Components.Charting
{
	public class MonthDayValueFormatter
	{
		public MonthDayValueFormatter(DateTime referenceDate)
		{
			ReferenceDate = referenceDate;
		}

		public DateTime ReferenceDate { get; }

		public string Format(int days, double range)
		{
			return Format(days, range, CultureInfo.CurrentUICulture);
		}

		public string Format(int days, double range, CultureInfo cultureInfo)
		{
			var relDate = ReferenceDate.AddDays(days);

			var shortMonthName = relDate.ToString("MMM", cultureInfo);
			// Above 335 days, only the short month name is shown, e.g. "Mar".
			if (range > 335)
			{
				return shortMonthName;
			}

			var dateString = relDate.ToString("m", cultureInfo);
			var monthName = relDate.ToString("MMMM", cultureInfo);
			// The culture's month-day pattern is kept and only its full month name is shortened,
			// so en-US "March 5" becomes "Mar 5".
			return dateString.Replace(monthName, shortMonthName);
		}
	}
}
