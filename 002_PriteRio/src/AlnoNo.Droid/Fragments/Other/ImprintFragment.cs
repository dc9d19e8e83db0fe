/*
 * Shows the imprint through the shared PDF fragment, titled with the imprint string.
 */
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class ImprintFragment : PdfFragment<ImprintViewModel>
    {
        public ImprintFragment(ImprintViewModel viewModel)
            : base(viewModel)
        {
        }

        public override string Title => this.GetFormat(Resource.String.imprint);
    }
}
