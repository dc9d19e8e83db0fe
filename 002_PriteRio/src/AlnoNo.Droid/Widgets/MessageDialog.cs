/*
 * Builds a message dialog from an inflated layout whose second message, input and second input are
 * shown or hidden by properties set before the view is created. CreateView wires both inputs to
 * one TextChanged handler. That handler filters each edit through IsAllowed and MaxInputLength and
 * writes the filtered text back. InputText returns the preset text until the view exists and the
 * typed text after that.
 */
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Bindings;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// A message, or with <see cref="IsInputBox"/> a text input (and a second one, to repeat it, when
    /// <see cref="SecondMessage"/> is given). The input keeps to <see cref="MaxInputLength"/> and to
    /// <see cref="InputType"/> ("uint": digits, "ascii": ASCII characters).
    /// </summary>
    public class MessageDialog : CustomDialog
    {
        /// <summary>
        /// Preset text for the first input, copied into it when the view is created.
        /// </summary>
        private string _inputText;
        private EditText _input;
        private EditText _secondInput;

        public MessageDialog(Context context)
            : base(context)
        {
        }

        public string Message { get; set; }

        public string SecondMessage { get; set; }

        public bool IsInputBox { get; set; }

        public bool IsInputPassword { get; set; }

        public string InputType { get; set; }

        public int? MaxInputLength { get; set; }

        /// <summary>
        /// Before CreateView runs, _input is null, so the getter returns the preset text.
        /// Afterwards it returns what the user typed, and setting it no longer changes the input
        /// shown.
        /// </summary>
        public string InputText
        {
            get => _input?.Text ?? _inputText;
            set => _inputText = value;
        }

        public string SecondInputText => _secondInput?.Text;

        protected override View CreateView(BindingManager bindingManager)
        {
            var view = Inflater.Inflate(Resource.Layout.message_dialog, null);
            var hasSecondMessage = !string.IsNullOrEmpty(SecondMessage);
            SetUp(view, Resource.Id.message_dialog_message, Message, !string.IsNullOrEmpty(Message));
            SetUp(view, Resource.Id.message_dialog_second_message, SecondMessage, hasSecondMessage);
            _input = (EditText)SetUp(view, Resource.Id.message_dialog_input, _inputText, IsInputBox);
            // The second input is found and wired even when it is hidden, so _secondInput is not
            // null after CreateView.
            _secondInput = (EditText)SetUp(view, Resource.Id.message_dialog_second_input, null, IsInputBox && hasSecondMessage);
            _input.TextChanged += OnInputTextChanged;
            _secondInput.TextChanged += OnInputTextChanged;
            if (IsInputPassword)
            {
                _input.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                _secondInput.InputType = _input.InputType;
            }

            // At most one button is hidden here. When no negative button is set, only it is
            // hidden, and the positive one is left as it is even if it is unset too.
            if (NegativeButtonText == null && NegativeButtonCommand == null)
            {
                NegativeButton.Visibility = ViewStates.Gone;
            }
            else if (PositiveButtonText == null && PositiveButtonCommand == null)
            {
                PositiveButton.Visibility = ViewStates.Gone;
            }

            return view;
        }

        private static TextView SetUp(View view, int id, string text, bool isVisible)
        {
            var textView = view.FindViewById<TextView>(id);
            textView.Text = text;
            textView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            return textView;
        }

        private void OnInputTextChanged(object sender, TextChangedEventArgs e)
        {
            var input = (EditText)sender;
            // Keeps the allowed characters in order and cuts the result at MaxInputLength. For
            // InputType "uint" and a length of 4, "12a345" becomes "1234".
            var text = new string(input.Text.Where(IsAllowed).Take(MaxInputLength ?? int.MaxValue).ToArray());
            // Writing Text raises TextChanged again. The second pass finds nothing to change,
            // which ends the loop.
            if (text != input.Text)
            {
                input.Text = text;
            }
        }

        private bool IsAllowed(char c)
        {
            switch (InputType)
            {
                case "uint":
                    return c >= '0' && c <= '9';
                case "ascii":
                    // Allows only characters with a code below 128, the ASCII range.
                    return c < 128;
                default:
                    return true;
            }
        }
    }
}
