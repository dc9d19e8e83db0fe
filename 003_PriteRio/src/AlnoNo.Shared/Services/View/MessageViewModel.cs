namespace AlnoNo.Services.View
{
    /// <summary>
    /// Base for text dialogs; InputViewModel extends it with an input box.
    /// </summary>
    public class MessageViewModel : DialogViewModel
    {
        /// <summary>
        /// The message to display.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The second message to display.
        /// </summary>
        public string SecondMessage { get; set; }
    }
}
