/*
 * Per-channel sunset and sunrise values: an offset of the local TimeZone type, a correction in
 * minutes, and early and late times.
 */
using System;

namespace AlnoNo.Components.Settings.Types
{
public class SunsetSunriseChannel
{
	public SettingData<TimeZone> Offset { get; set; }

	public SettingData<int> CorrectionMinute { get; set; }

	public SettingData<TimeSpan> Early { get; set; }

	public SettingData<TimeSpan> Late { get; set; }
}
}
