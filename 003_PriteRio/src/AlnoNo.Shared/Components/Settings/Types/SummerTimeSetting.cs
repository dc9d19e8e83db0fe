/*
 * Summer time setting: a type, a year, and from and to dates, each wrapped in SettingData.
 */
using System;
using AlnoNo.Core.Arp;

namespace AlnoNo.Components.Settings.Types
{
public class SummerTimeSetting
{
	public SettingData<SummerTimeType> Type { get; set; }

	public SettingData<int> Year { get; set; }

	public SettingData<DateTime> FromDate { get; set; }

	public SettingData<DateTime> ToDate { get; set; }
}
}
