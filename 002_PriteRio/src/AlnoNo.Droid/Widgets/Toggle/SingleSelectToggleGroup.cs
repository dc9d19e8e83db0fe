using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Valrotro.Mobile.Android.Widgets;

namespace AlnoNo.Droid.Widgets.Toggle
{
    /// <summary>
    /// A group of toggles of which one at most is checked: checking one unchecks the one checked before
    /// and raises <see cref="CheckedChanged"/> with the id of the newly checked toggle.
    /// </summary>
    public class SingleSelectToggleGroup : LinearLayout, ICheckedChangable<int>
    {
        private MarkerButton _checkedToggle;

        public SingleSelectToggleGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<int> CheckedChanged;

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            // Only MarkerButton children take part in the single selection. Other views are only
            // laid out.
            if (child is MarkerButton toggle)
            {
                toggle.CheckedChanged += (sender, isChecked) => OnToggleCheckedChanged(toggle, isChecked);
            }
        }

        private void OnToggleCheckedChanged(MarkerButton toggle, bool isChecked)
        {
            if (!isChecked)
            {
                if (toggle == _checkedToggle)
                {
                    // Unchecking the selected toggle leaves none checked and raises no event.
                    _checkedToggle = null;
                }

                return;
            }

            if (toggle == _checkedToggle)
            {
                return;
            }

            var previous = _checkedToggle;
            // Updated before the previous toggle is unchecked, so that toggle's callback finds it
            // is no longer selected and returns early.
            _checkedToggle = toggle;
            if (previous != null)
            {
                previous.Checked = false;
            }

            // The event carries the view id, so toggles need distinct ids to be told apart.
            CheckedChanged?.Invoke(this, toggle.Id);
        }
    }
}
