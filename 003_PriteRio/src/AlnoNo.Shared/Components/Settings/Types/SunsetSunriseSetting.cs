/*
 * Shared early and late times plus two per-channel sunset and sunrise settings, each wrapped in
 * SettingData.
 */
using System;

namespace AlnoNo.Components.Settings.Types
{
public class SunsetSunriseSetting
{
	public SettingData<TimeSpan> Early { get; set; }

	public SettingData<TimeSpan> Late { get; set; }

	public SettingData<SunsetSunriseChannel> Channel1 { get; set; }

	public SettingData<SunsetSunriseChannel> Channel2 { get; set; }
}
}
