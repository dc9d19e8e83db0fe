/*
 * Shows the licence agreement through the shared PDF fragment, titled with its string.
 */
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class LicenceAgreementFragment : PdfFragment<LicenceAgreementViewModel>
    {
        public LicenceAgreementFragment(LicenceAgreementViewModel viewModel)
            : base(viewModel)
        {
        }

        public override string Title => this.GetFormat(Resource.String.licenceagreement);
    }
}
