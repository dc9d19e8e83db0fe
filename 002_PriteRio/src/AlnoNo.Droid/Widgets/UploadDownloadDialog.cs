using Android.Content;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Bindings;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// Shows the progress of a transfer to or from a clock. It cannot be closed while the transfer runs;
    /// an <see cref="ErrorMessage"/> is shown with a button that closes it.
    /// </summary>
    public class UploadDownloadDialog : CustomDialog
    {
        public UploadDownloadDialog(Context context, string title)
            : base(context)
        {
            Title = title;
            SetCancelable(false);
        }

        public ObservableObject<int> Progress { get; } = new ObservableObject<int>();

        public ObservableObject<string> ErrorMessage { get; } = new ObservableObject<string>();

        protected override View CreateView(BindingManager bindingManager)
        {
            var view = Inflater.Inflate(Resource.Layout.updown_load_dialog, null);
            var progressBar = view.FindViewById<ProgressBar>(Resource.Id.updown_load_dialog_progress);
            var message = view.FindViewById<TextView>(Resource.Id.updown_load_dialog_message);
            PositiveButton.Visibility = ViewStates.Gone;
            NegativeButton.Visibility = ViewStates.Gone;

            bindingManager.AddBinding(progressBar, (target, progress) => target.Progress = progress, Progress);
            bindingManager.AddBinding(message, (target, errorMessage) =>
            {
                target.Text = errorMessage;
                PositiveButton.Visibility = ViewStates.Visible;
            }, ErrorMessage);
            return view;
        }
    }
}
