/*
 * Latitude held as degrees, minutes, seconds and a hemisphere flag, each wrapped by AsData; only
 * the minutes use ChangeType.Expert.
 */
namespace AlnoNo.Components.Settings.Types
{
public class Latitude
{
	public Latitude(int degrees, int minutes, int seconds, bool northSouth)
	{
		this.Degrees = degrees.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.Minutes = minutes.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Expert, null, null);
		this.Seconds = seconds.AsData<int>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
		this.NorthSouth = northSouth.AsData<bool>(SettingId.Any, SelectType.None, ChangeType.Normal, null, null);
	}

	public SettingData<int> Degrees { get; set; }

	public SettingData<int> Minutes { get; set; }

	public SettingData<int> Seconds { get; set; }

	public SettingData<bool> NorthSouth { get; set; }

	public string Format(string s, string n)
	{
		// A true NorthSouth selects s and false selects n. Seconds are left out. The degree and
		// minute text comes from SettingData's own formatting.
		return string.Format("{0} {1}° {2}'", (bool)this.NorthSouth ? s : n, this.Degrees, this.Minutes);
	}
}
}
