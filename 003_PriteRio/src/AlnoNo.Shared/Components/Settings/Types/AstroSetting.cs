/*
 * Bundles longitude, latitude and time zone settings; TimeZone here is this namespace's class, not
 * System's.
 */
using System;

namespace AlnoNo.Components.Settings.Types
{
public class AstroSetting
{
	public SettingData<Longitude> Longitude { get; set; }

	public SettingData<Latitude> Latitude { get; set; }

	public SettingData<TimeZone> TimeZone { get; set; }
}
}
