/*
 * A plain about entry that holds a settable name and value.
 */
namespace AlnoNo.Components.About
{
public class AboutData : IAboutData
{
	public string Name { get; set; }

	public string Value { get; set; }
}
}
