/*
 * IsAskAgain reads the check box once CreateView has built it; before that, it returns the value
 * stored by its setter, which CreateView copies into the box as its starting state. The box is
 * hidden when AskAgain is null or empty.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Bindings;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// A question with two buttons and, when <see cref="AskAgain"/> is given, an "ask again" check box.
    /// </summary>
    public class QuestionDialog : CustomDialog
    {
        private CheckBox _askAgainCheckBox;
        private bool _isAskAgain;

        public QuestionDialog(Context context)
            : base(context)
        {
        }

        public string Question { get; set; }

        public string AskAgain { get; set; }

        public bool IsAskAgain
        {
            // After Show, this returns the box's current state, so a command or DismissEvent
            // handler reading it gets the user's choice. From then on the setter no longer changes
            // what the getter returns.
            get => _askAgainCheckBox?.Checked ?? _isAskAgain;
            set => _isAskAgain = value;
        }

        protected override View CreateView(BindingManager bindingManager)
        {
            var view = Inflater.Inflate(Resource.Layout.question_dialog, null);
            view.FindViewById<TextView>(Resource.Id.question_dialog_question).Text = Question;
            _askAgainCheckBox = view.FindViewById<CheckBox>(Resource.Id.question_dialog_askagain);
            _askAgainCheckBox.Text = AskAgain;
            _askAgainCheckBox.Checked = _isAskAgain;
            _askAgainCheckBox.Visibility = string.IsNullOrEmpty(AskAgain) ? ViewStates.Gone : ViewStates.Visible;
            return view;
        }
    }
}
