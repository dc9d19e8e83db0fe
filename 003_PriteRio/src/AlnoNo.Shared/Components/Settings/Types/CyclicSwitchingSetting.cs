/*
 * Holds the two cyclic switching channels, each wrapped in SettingData.
 */
namespace AlnoNo.Components.Settings.Types
{
public class CyclicSwitchingSetting
{
	public SettingData<CyclicSwitchingChannel> Channel1 { get; set; }

	public SettingData<CyclicSwitchingChannel> Channel2 { get; set; }
}
}
