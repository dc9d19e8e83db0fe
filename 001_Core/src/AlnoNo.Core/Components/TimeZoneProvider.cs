/*
 * Resolves a TimeZoneInfo from a system zone id, or from coordinates via GeoTimeZone, returning
 * null when nothing resolves.
 */
using System;
using GeoTimeZone;

namespace AlnoNo.Core.Components
{
	public class TimeZoneProvider
	{
		public TimeZoneInfo GetById(string id)
		{
			// Any exception from the lookup, such as an unknown id, yields null.
			try
			{
				return TimeZoneInfo.FindSystemTimeZoneById(id);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public TimeZoneInfo GetByLocation(double latitude, double longitude)
		{
			var timeZone = TimeZoneLookup.GetTimeZone(latitude, longitude);
			if (timeZone == null)
			{
				return null;
			}

			var tzInfo = GetById(timeZone.Result);
			// The primary id is tried first, then the alternatives in order, until one exists on
			// this system.
			if (tzInfo == null && timeZone.AlternativeResults != null)
			{
				foreach (var alternativeResult in timeZone.AlternativeResults)
				{
					tzInfo = GetById(alternativeResult);
					if (tzInfo != null)
					{
						break;
					}
				}
			}

			return tzInfo;
		}
	}
}
