/*
 * Rounds a TimeSpan half up, first to whole seconds and then to whole minutes.
 */
using System;

namespace AlnoNo.Core.Components
{
	public static class TimeSpanExtensions
	{
		public static TimeSpan RoundToSeconds(this TimeSpan ts)
		{
			var ms = ts.Milliseconds;
			ts = ts.Subtract(TimeSpan.FromMilliseconds(ms));
			if (ms >= 500)
			{
				ts = ts.Add(TimeSpan.FromSeconds(1));
			}

			return ts;
		}

		public static TimeSpan RoundToMinutes(this TimeSpan ts)
		{
			// Example: 1:02:29.6 becomes 1:02:30 here, then 1:03:00, because seconds are rounded
			// before minutes.
			ts = ts.RoundToSeconds();

			var seconds = ts.Seconds;
			ts = ts.Subtract(TimeSpan.FromSeconds(seconds));
			if (seconds >= 30)
			{
				ts = ts.Add(TimeSpan.FromMinutes(1));
			}

			return ts;
		}
	}
}
