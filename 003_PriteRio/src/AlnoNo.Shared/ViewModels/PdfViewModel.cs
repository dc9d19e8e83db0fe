/*
 * View model carrying the file name of a PDF to display.
 */
namespace AlnoNo.ViewModels
{
    public class PdfViewModel : ViewModelBase
    {
        public string Filename { get; set; }

        public PdfViewModel()
        {
        }
    }
}
