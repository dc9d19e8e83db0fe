/*
 * PDF page whose only setting is the file name imprint.pdf.
 */
namespace AlnoNo.ViewModels.Other
{
    public class ImprintViewModel : PdfViewModel
    {
        public ImprintViewModel() : base()
        {
            Filename = "imprint.pdf";
        }
    }
}
