/*
 * Pairs a control input's function setting with a delay given as a TimeSpan.
 */
using System;
using AlnoNo.Core.Arp;

namespace AlnoNo.Components.Settings.Types
{
public class ControlInputSetting
{
	public SettingData<ControlTypeFunctionType> Function { get; set; }

	public SettingData<TimeSpan> Delay { get; set; }
}
}
