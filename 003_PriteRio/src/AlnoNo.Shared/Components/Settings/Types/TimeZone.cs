/*
 * A signed offset stored as hour and minute magnitudes plus a flag, where true means negative. The
 * TimeSpan constructor splits a span into these parts, and AsTimeSpan rebuilds it.
 */
using System;
using AlnoNo.Core.Arp;

namespace AlnoNo.Components.Settings.Types
{
public class TimeZone
{
	public SettingData<bool> PlusMinus { get; set; }

	public SettingData<int> Hours { get; set; }

	public SettingData<int> Minutes { get; set; }

	public TimeZone(int hours, int minutes, bool plusMinus)
	{
		this.Hours = hours.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.Minutes = minutes.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.PlusMinus = plusMinus.AsData<bool>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
	}

	/// <summary>
	/// For example, -5:30 gives Hours 5, Minutes 30 and PlusMinus true. Days and seconds are
	/// dropped.
	/// </summary>
	public TimeZone(TimeSpan ts)
		: this(Math.Abs(ts.Hours), Math.Abs(ts.Minutes), ts < TimeSpan.Zero)
	{
	}

	public TimeSpan AsTimeSpan()
	{
		TimeSpan result = new TimeSpan((int)Hours, (int)Minutes, 0);
		// Hours and minutes are magnitudes, so the sign comes only from the flag.
		if (!(bool)PlusMinus)
		{
			return result;
		}
		return result.Negate();
	}

	public string Format(OffsetType offsetType)
	{
		// A true flag prints "-". HoursMinutes uses the "h m" style; any other type uses
		// degree-minute marks.
		return string.Format((offsetType == OffsetType.HoursMinutes) ? "{0}{1}h {2}m" : "{0}{1}° {2}'", (bool)PlusMinus ? "-" : "+", Hours, Minutes);
	}

	public static readonly TimeZone Zero = new TimeZone(0, 0, false);
}
}
