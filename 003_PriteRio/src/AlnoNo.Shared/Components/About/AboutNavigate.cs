/*
 * An about entry that carries a navigation command; its IAboutData.Value is null.
 */
using AlnoNo.ViewModels;

namespace AlnoNo.Components.About
{
public class AboutNavigate : IAboutData
{
	public string Name { get; set; }

	public Command NavigateCommand { get; set; }

	string IAboutData.Value => null;
}
}
