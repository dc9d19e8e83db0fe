/*
 * Longitude held as degrees, minutes, seconds and a hemisphere flag, each wrapped by AsData; only
 * the minutes use ChangeType.Expert.
 */
namespace AlnoNo.Components.Settings.Types
{
public class Longitude
{
	public Longitude(int degrees, int minutes, int seconds, bool eastWest)
	{
		this.Degrees = degrees.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.Minutes = minutes.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Expert, null, null);
		this.Seconds = seconds.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.EastWest = eastWest.AsData<bool>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
	}

	public SettingData<int> Degrees { get; set; }

	public SettingData<int> Minutes { get; set; }

	public SettingData<int> Seconds { get; set; }

	public SettingData<bool> EastWest { get; set; }

	public string Format(string w, string e)
	{
		// A true EastWest selects w and false selects e. Seconds are left out. The degree and
		// minute text comes from SettingData's own formatting.
		return string.Format("{0} {1}° {2}'", (bool)this.EastWest ? w : e, this.Degrees, this.Minutes);
	}
}
}
