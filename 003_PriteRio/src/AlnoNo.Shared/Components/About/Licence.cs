/*
 * An about entry that holds licence text in Text; its IAboutData.Value is null.
 */
namespace AlnoNo.Components.About
{
public class Licence : IAboutData
{
	public string Name { get; set; }

	public string Text { get; set; }

	string IAboutData.Value => null;
}
}
