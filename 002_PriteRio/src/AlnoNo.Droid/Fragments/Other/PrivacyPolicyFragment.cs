/*
 * Shows the privacy policy through the shared PDF fragment, titled with its string.
 */
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class PrivacyPolicyFragment : PdfFragment<PrivacyPolicyViewModel>
    {
        public PrivacyPolicyFragment(PrivacyPolicyViewModel viewModel)
            : base(viewModel)
        {
        }

        public override string Title => this.GetFormat(Resource.String.privacypolicy);
    }
}
