/*
 * Formats any object with ToString and prefixes "caption: " when the caption is not empty.
 */
namespace AlnoNo.Components.Settings
{
public static class StringExtensions
{
	public static string ToString(this object o, string caption)
	{
		string text = o.ToString();
		if (!string.IsNullOrEmpty(caption))
		{
			text = caption + ": " + text;
		}
		return text;
	}
}
}
