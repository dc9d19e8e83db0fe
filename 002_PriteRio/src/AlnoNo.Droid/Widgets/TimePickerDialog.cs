/*
 * CreateView fills the number pickers from Time's current value, and the positive command
 * installed by Show builds a TimeSpan from them and writes it back. The hour picker reaches 24
 * only when allow24Hours is set, and an hour of 24 stands for a whole day.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// Picks a time of day (hours, minutes and, if the clock has them, seconds; 24:00 when allowed);
    /// the positive button sets <see cref="Time"/>.
    /// </summary>
    public class TimePickerDialog : CustomDialog
    {
        private readonly bool _allow24Hours;
        private readonly bool _canSeconds;
        private NumberPicker _hours;
        private NumberPicker _minutes;
        private NumberPicker _seconds;

        public TimePickerDialog(Context context, bool allow24Hours, bool canSeconds)
            : base(context)
        {
            _allow24Hours = allow24Hours;
            _canSeconds = canSeconds;
        }

        public ObservableObject<TimeSpan> Time { get; set; }

        public override void Show()
        {
            PositiveButtonCommand = new Command(() =>
            {
                // Hour 24 ignores the minute and second pickers, so 24 and 30 on the pickers still
                // give exactly 24:00.
                var time = _hours.Value == 24
                    ? TimeSpan.FromHours(24)
                    : new TimeSpan(_hours.Value, _minutes.Value, _canSeconds ? _seconds.Value : 0);
                Time.SetValue(time, true);
            });
            base.Show();
        }

        protected override View CreateView(BindingManager bindingManager)
        {
            var view = Inflater.Inflate(Resource.Layout.timepicker_dialog, null);
            var time = Time.Value;
            // For 24:00, TotalHours is 24, which fits only when the maximum is 24; for 07:45 it is
            // 7.75, which the cast cuts to 7.
            _hours = SetUp(view, Resource.Id.timepicker_dialog_hours, _allow24Hours ? 24 : 23, (int)time.TotalHours);
            _minutes = SetUp(view, Resource.Id.timepicker_dialog_minutes, 59, time.Minutes);
            // The seconds picker is set up even when it is hidden; with canSeconds false, the
            // command ignores its value and uses 0.
            _seconds = SetUp(view, Resource.Id.timepicker_dialog_seconds, 59, time.Seconds);
            _seconds.Visibility = _canSeconds ? ViewStates.Visible : ViewStates.Gone;
            return view;
        }

        private static NumberPicker SetUp(View view, int id, int maxValue, int value)
        {
            var picker = view.FindViewById<NumberPicker>(id);
            picker.MinValue = 0;
            picker.MaxValue = maxValue;
            picker.Value = value;
            return picker;
        }
    }
}
