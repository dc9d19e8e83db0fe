using System.Windows.Input;

namespace AlnoNo.Services.View
{
    /// <summary>
    /// Base of all dialog models: a title, two buttons with their commands, and one parameter
    /// passed to the commands.
    /// </summary>
    public abstract class DialogViewModel
    {
        /// <summary>
        /// Title of a dialog.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Caption text of a positive button.
        /// </summary>
        public string PositiveButtonText { get; set; }

        /// <summary>
        /// Command that is invoked when the positive button is tapped.
        /// </summary>
        public ICommand PositiveButtonCommand { get; set; }

        /// <summary>
        /// Caption text of a negative button.
        /// </summary>
        public string NegativeButtonText { get; set; }

        /// <summary>
        /// Command that is invoked when the negative button is tapped.
        /// </summary>
        public ICommand NegativeButtonCommand { get; set; }

        /// <summary>
        /// An optional parameter that will be given to the command when executed.
        /// </summary>
        public object CommandParameter { get; set; }

        /// <summary>
        /// True if the dialog isn't forced and if it could be canceled.
        /// </summary>
        public bool? IsCancelable { get; set; }
    }
}
