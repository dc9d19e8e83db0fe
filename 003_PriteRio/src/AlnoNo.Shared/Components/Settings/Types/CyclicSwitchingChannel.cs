/*
 * One cyclic switching channel: a boolean mode, a period and a pulse length.
 */
using System;

namespace AlnoNo.Components.Settings.Types
{
public class CyclicSwitchingChannel
{
	public SettingData<bool> Mode { get; set; }

	public SettingData<TimeSpan> Period { get; set; }

	public SettingData<TimeSpan> Pulse { get; set; }
}
}
