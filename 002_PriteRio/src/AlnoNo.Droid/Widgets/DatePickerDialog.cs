/*
 * A dialog that edits an observable DateTime with an Android DatePicker. CreateView seeds the
 * picker from Date and applies the optional MinDate and MaxDate bounds. Show installs a positive
 * button command that writes the picked date back into Date, so Date must be assigned before the
 * view is built.
 */
using AContent = Android.Content;
using AView = Android.Views.View;
using AlnoNo.Bindings;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;
using ADatePicker = Android.Widget.DatePicker;

namespace AlnoNo.Droid.Widgets
{
    public class DatePickerDialog : CustomDialog
    {
        public DatePickerDialog(AContent.Context context)
            : base(context)
        {
        }

        public ObservableObject<System.DateTime> Date { get; set; }

        public ADatePicker DatePicker { get; private set; }

        public System.DateTime? MinDate { get; set; }

        public System.DateTime? MaxDate { get; set; }

        protected override AView CreateView(BindingManager bindingManager)
        {
            var rootView = Inflater.Inflate(Resource.Layout.dialog_picker_date, null);
            var datePicker = rootView.FindViewById<ADatePicker>(Resource.Id.date_picker);
            datePicker.DateTime = Date.Value;
            if (MinDate.HasValue)
            {
                datePicker.MinDate = MinDate.Value.ToEpochMs();
            }

            if (MaxDate.HasValue)
            {
                datePicker.MaxDate = MaxDate.Value.ToEpochMs();
            }
            DatePicker = datePicker;
            return rootView;
        }

        public override void Show()
        {
            PositiveButtonCommand = new Command(() =>
            {
                // Clearing focus first ends any text entry still in progress in the picker, so the
                // DateTime read next includes it.
                DatePicker.ClearFocus();
                Date.SetValue(DatePicker.DateTime, true);
            });
            base.Show();
        }
    }
}
