/*
 * Groups a parent setting with its list of child settings.
 */
using System.Collections.Generic;

namespace AlnoNo.Components.Settings
{
public class SubSettingEntries
{
	public ISettingData Parent { get; set; }

	public List<ISettingData> Children { get; set; }
}
}
