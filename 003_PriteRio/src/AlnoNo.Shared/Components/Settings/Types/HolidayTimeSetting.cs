/*
 * Holiday setting: a boolean mode, a holiday program type, and the from and to dates that bound
 * it.
 */
using System;
using AlnoNo.Core.Arp;

namespace AlnoNo.Components.Settings.Types
{
public class HolidayTimeSetting
{
	public SettingData<bool> Mode { get; set; }

	public SettingData<HolidayProgramType> Program { get; set; }

	public SettingData<DateTime> FromDate { get; set; }

	public SettingData<DateTime> ToDate { get; set; }
}
}
