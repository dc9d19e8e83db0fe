namespace AlnoNo.Services.View
{
    /// <summary>
    /// Represents a dialog with a question.
    /// </summary>
    public class QuestionViewModel : DialogViewModel
    {
        /// <summary>
        /// True if the dialog shows switch AskAgain.
        /// </summary>
        public bool IsAskAgain { get; set; }

        /// <summary>
        /// The caption of the AskAgain switch.
        /// </summary>
        public string AskAgain { get; set; }

        /// <summary>
        /// The question in the format.
        /// </summary>
        public string Question { get; set; }
    }
}
