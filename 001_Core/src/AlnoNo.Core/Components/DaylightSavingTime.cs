/*
 * Start and end dates of one daylight saving period, as produced by DaylightSavingTimeProvider.
 */
namespace AlnoNo.Core.Components
{
	using System;

	public class DaylightSavingTime
	{
		public DateTime From { get; set; }

		public DateTime To { get; set; }
	}
}
