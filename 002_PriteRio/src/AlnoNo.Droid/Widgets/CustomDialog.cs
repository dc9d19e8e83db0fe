/*
 * Show inflates the shared dialog layout, wires both buttons, inserts the subclass view from
 * CreateView, and opens an Android Dialog. Any dismissal, whether by button, by Dismiss or by
 * cancelling, ends in OnDismiss. OnDismiss drops the bindings, runs the command matching Result if
 * it can execute, and then raises DismissEvent. Subclasses need their properties and commands set
 * before Show, because CreateView and OnDismiss read them.
 */
using System;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Bindings;
using AlnoNo.Services.View;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// Base of the app's dialogs: the custom_dialog layout holding the view of <see cref="CreateView"/> and a
    /// positive and a negative button. A button sets <see cref="Result"/> and closes the dialog; once it is
    /// closed, that button's command runs with <see cref="CommandParameter"/> and <see cref="DismissEvent"/> is raised.
    /// </summary>
    public abstract class CustomDialog
    {
        /// <summary>
        /// Holds the bindings that subclasses add in CreateView; OnDismiss removes all of them.
        /// </summary>
        private readonly BindingManager _bindingManager = new BindingManager();
        private Dialog _dialog;
        /// <summary>
        /// Stored until Show, because the Dialog only exists from then on; it defaults to
        /// cancelable.
        /// </summary>
        private bool _isCancelable = true;

        protected CustomDialog(Context context)
        {
            Context = context;
            Inflater = LayoutInflater.From(context);
        }

        public event EventHandler DismissEvent;

        public Context Context { get; }

        public string Title { get; set; }

        public string PositiveButtonText { get; set; }

        public string NegativeButtonText { get; set; }

        public ICommand PositiveButtonCommand { get; set; }

        public ICommand NegativeButtonCommand { get; set; }

        public object CommandParameter { get; set; }

        /// <summary>
        /// Set only by a button click, and OnDismiss chooses the command from it.
        /// </summary>
        public ButtonResult Result { get; private set; }

        protected LayoutInflater Inflater { get; }

        /// <summary>
        /// Already assigned when CreateView runs, because Show sets up both buttons first.
        /// </summary>
        protected Button PositiveButton { get; private set; }

        protected Button NegativeButton { get; private set; }

        public void SetCancelable(bool flag)
        {
            _isCancelable = flag;
        }

        public virtual void Show()
        {
            var root = Inflater.Inflate(Resource.Layout.custom_dialog, null);
            PositiveButton = SetUpButton(root, Resource.Id.custom_dialog_positive, PositiveButtonText, ButtonResult.Positive);
            NegativeButton = SetUpButton(root, Resource.Id.custom_dialog_negative, NegativeButtonText, ButtonResult.Negative);
            // Runs after the buttons are set up, so CreateView may change PositiveButton and
            // NegativeButton, as UploadDownloadDialog does when it hides them.
            root.FindViewById<ViewGroup>(Resource.Id.custom_dialog_content).AddView(CreateView(_bindingManager));

            _dialog = new Dialog(Context);
            _dialog.SetTitle(Title);
            // Applies the value given to SetCancelable before Show; a later call to SetCancelable
            // does not reach a dialog that is already open.
            _dialog.SetCancelable(_isCancelable);
            _dialog.SetContentView(root);
            // Subscribed on each Show and unsubscribed in OnDismiss, so OnDismiss handles each
            // shown dialog once.
            _dialog.DismissEvent += OnDismiss;
            _dialog.Show();
        }

        public void Dismiss()
        {
            // ?. turns this into a no-op before the first Show.
            _dialog?.Dismiss();
        }

        protected abstract View CreateView(BindingManager bindingManager);

        private Button SetUpButton(View root, int id, string text, ButtonResult result)
        {
            var button = root.FindViewById<Button>(id);
            // A null text leaves the button with the text its layout gives it.
            if (text != null)
            {
                button.Text = text;
            }

            button.Click += (sender, e) =>
            {
                // Set before Dismiss so that OnDismiss, raised by the dismissal, can read which
                // button closed the dialog.
                Result = result;
                _dialog.Dismiss();
            };
            return button;
        }

        private void OnDismiss(object sender, EventArgs e)
        {
            _dialog.DismissEvent -= OnDismiss;
            // Bindings are removed first, so no bound value updates the views of the closed dialog
            // while the command runs.
            _bindingManager.RemoveAllBindings();

            var command = Result == ButtonResult.Positive ? PositiveButtonCommand
                : Result == ButtonResult.Negative ? NegativeButtonCommand
                : null;
            // A command whose CanExecute returns false is skipped, but DismissEvent is still
            // raised.
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }

            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
