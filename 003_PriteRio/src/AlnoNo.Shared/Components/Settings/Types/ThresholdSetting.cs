/*
 * Switch-on and switch-off threshold values held as doubles in SettingData.
 */
namespace AlnoNo.Components.Settings.Types
{
public class ThresholdSetting
{
	public SettingData<double> SwitchOn { get; set; }

	public SettingData<double> SwitchOff { get; set; }
}
}
