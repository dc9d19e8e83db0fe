/*
 * PDF page whose only setting is the file name licenceagreement.pdf.
 */
namespace AlnoNo.ViewModels.Other
{
    public class LicenceAgreementViewModel : PdfViewModel
    {
        public LicenceAgreementViewModel() : base()
        {
            Filename = "licenceagreement.pdf";
        }
    }
}
