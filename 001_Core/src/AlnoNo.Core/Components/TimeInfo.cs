/*
 * Wraps a time of day with a flag marking it as astro-derived; comparisons, equality and hashing
 * use only the time and ignore the flag.
 */
using System;

namespace AlnoNo.Core.Components
{
	public struct TimeInfo
	{
		public TimeInfo(TimeSpan timeSpan, bool isAstro)
		{
			Time = timeSpan;
			IsAstro = isAstro;
		}

		public bool IsAstro { get; }

		public TimeSpan Time { get; }

		/// <summary>
		/// True only for a non-astro midnight; an astro zero does not count.
		/// </summary>
		public bool IsZero => IsAstro == false && Time == TimeSpan.Zero;

		/// <summary>
		/// Lets a TimeInfo be passed wherever a TimeSpan is expected, such as the unit conversions.
		/// </summary>
		public static implicit operator TimeSpan(TimeInfo timeInfo)
		{
			return timeInfo.Time;
		}

		public static bool operator <(TimeInfo t1, TimeInfo t2)
		{
			return t1.Time < t2.Time;
		}

		public static bool operator >(TimeInfo t1, TimeInfo t2)
		{
			return t1.Time > t2.Time;
		}

		public static bool operator ==(TimeInfo t1, TimeInfo t2)
		{
			return t1.Time == t2.Time;
		}

		public static bool operator !=(TimeInfo t1, TimeInfo t2)
		{
			return t1.Time != t2.Time;
		}

		public override bool Equals(object obj)
		{
			if (obj is TimeSpan)
			{
				var t2 = (TimeSpan) obj;
				return t2 == this;
			}

			if (obj is TimeInfo)
			{
				return (TimeInfo) obj == this;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return Time.GetHashCode();
		}
	}
}
