namespace AlnoNo.Services.View
{
    /// <summary>
    /// Represents message with input box.
    /// </summary>
    public class InputViewModel : MessageViewModel
    {
        /// <summary>
        /// The initial text given to the input box.
        /// </summary>
        /// <value>Default value null.</value>
        public string Text { get; set; }

        /// <summary>
        ///  The length to which the input should be constrained.
        /// </summary>
        public int? MaxInputLength { get; set; }

        /// <summary>
        /// True if the text input is a password.
        /// </summary>
        public bool IsPassword { get; set; }

        /// <summary>
        /// The input type of the input entry.
        /// </summary>
        public string InputType { get; set; }
    }
}
