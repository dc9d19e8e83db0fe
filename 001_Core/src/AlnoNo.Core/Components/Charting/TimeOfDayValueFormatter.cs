/*
 * Labels a time-of-day axis value, read as seconds or minutes per the constructor flag, and shows
 * more detail as the scale grows.
 */
using System;
using System.Globalization;

namespace AlnoNo.Core.Components.Charting
{
	public class TimeOfDayValueFormatter
	{
		private const string FormatInSeconds = "{0}:{1:00}:{2:00}";
		private const string FormatInMinutes = "{0}:{1:00}";
		private const string FormatInHours = "{0}";

		private readonly bool _inSeconds;

		public TimeOfDayValueFormatter(bool inSeconds)
		{
			_inSeconds = inSeconds;
		}

		public string Format(int time, double scale)
		{
			return Format(time, scale, CultureInfo.CurrentUICulture);
		}

		public string Format(int time, double scale, CultureInfo cultureInfo)
		{
			var ts = _inSeconds ? TimeSpan.FromSeconds(time) : TimeSpan.FromMinutes(time);

			// A scale below 3.5 shows hours only and below 7 hours and minutes; from 7 up, seconds
			// appear too when the unit is seconds. Example: 90 minutes at scale 5 gives "1:30".
			return string.Format(scale < 3.5d ? FormatInHours : scale < 7 ? FormatInMinutes : _inSeconds ? FormatInSeconds : FormatInMinutes, ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
}
