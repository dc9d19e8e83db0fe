/*
 * Formats an on-duration as hours, minutes and, optionally, seconds, with whole days folded into
 * the hour count.
 */
using System;
using System.Globalization;

namespace AlnoNo.Core.Components.Charting
{
	public class OnDurationTimeFormatter
	{
		private const string FormatInSeconds = "{0}h {1:00}m {2:00}s";
		private const string FormatInMinutes = "{0}h {1:00}m";
		private readonly bool _inSeconds;

		public OnDurationTimeFormatter(bool inSeconds)
		{
			_inSeconds = inSeconds;
		}

		public string Format(TimeSpan ts)
		{
			return Format(ts, CultureInfo.CurrentUICulture);
		}

		public string Format(TimeSpan ts, CultureInfo cultureInfo)
		{
			// Example: 1 day, 2 h, 5 min and 7 s gives "26h 05m 07s" with seconds, otherwise "26h
			// 05m".
			return string.Format(_inSeconds ? FormatInSeconds : FormatInMinutes, ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
}
