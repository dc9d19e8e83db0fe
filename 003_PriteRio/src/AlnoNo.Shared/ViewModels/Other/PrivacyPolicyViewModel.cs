namespace AlnoNo.ViewModels.Other
{
    public class PrivacyPolicyViewModel : PdfViewModel
    {
        /// <summary>
        /// Only the file name differs from the other PdfViewModel pages.
        /// </summary>
        public PrivacyPolicyViewModel()
            : base()
        {
            Filename = "privacypolicy.pdf";
        }
    }
}
