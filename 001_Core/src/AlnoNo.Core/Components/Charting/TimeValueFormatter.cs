/*
 * Formats a duration given in seconds or minutes as h:mm:ss or h:mm, with days folded into the
 * hours.
 */
using System;

namespace AlnoNo.Core.Components.Charting
{
	public class TimeValueFormatter
	{
		private const string FormatInSeconds = "{0}:{1:00}:{2:00}";
		private const string FormatInMinutes = "{0}:{1:00}";
		private readonly bool _inSeconds;

		public TimeValueFormatter(bool inSeconds)
		{
			_inSeconds = inSeconds;
		}

		public string Format(double time)
		{
			var ts = _inSeconds ? TimeSpan.FromSeconds(time) : TimeSpan.FromMinutes(time);
			// Example: 3725 seconds gives "1:02:05", while 90.5 minutes gives "1:30" because
			// seconds are not shown.
			return string.Format(_inSeconds ? FormatInSeconds : FormatInMinutes, ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
}
