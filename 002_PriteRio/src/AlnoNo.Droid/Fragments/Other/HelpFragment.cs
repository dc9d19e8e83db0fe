/*
 * Shows the help document through the shared PDF fragment, titled with the help string.
 */
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class HelpFragment : PdfFragment<HelpViewModel>
    {
        public HelpFragment(HelpViewModel viewModel)
            : base(viewModel)
        {
        }

        public override string Title => this.GetFormat(Resource.String.help);
    }
}
