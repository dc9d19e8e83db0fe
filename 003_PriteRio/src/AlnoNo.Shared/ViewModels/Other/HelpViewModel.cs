/*
 * PDF page whose only setting is the file name help.pdf.
 */
namespace AlnoNo.ViewModels.Other
{
    public class HelpViewModel : PdfViewModel
    {
        public HelpViewModel() : base()
        {
            Filename = "help.pdf";
        }
    }
}
