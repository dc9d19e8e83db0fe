/*
 * Show installs a positive command that turns the checked box of each group into an enum value by
 * its position in the group. The order of ids passed to FindGroup must therefore match the values
 * of OrderBy and OrderDirection. CreateView checks the boxes for the current values, which must be
 * valid positions in their groups.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Database;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// Picks the sort key and the sort direction of the project list (one check box of each group is checked,
    /// as radio buttons); the positive button sets <see cref="SortBy"/> and <see cref="SortDirection"/>.
    /// </summary>
    public class SortByDialog : CustomDialog
    {
        private CheckBox[] _sortByBoxes;
        private CheckBox[] _directionBoxes;

        public SortByDialog(Context context)
            : base(context)
        {
        }

        public ObservableObject<OrderBy> SortBy { get; set; }

        public ObservableObject<OrderDirection> SortDirection { get; set; }

        public override void Show()
        {
            // Replaces any PositiveButtonCommand set by a caller, since this assignment runs on
            // every Show.
            PositiveButtonCommand = new Command(() =>
            {
                // FindIndex returns the position of the checked box; for example, checking the
                // name box gives 1, which is then cast to OrderBy.
                SortBy.Value = (OrderBy)Array.FindIndex(_sortByBoxes, box => box.Checked);
                SortDirection.Value = (OrderDirection)Array.FindIndex(_directionBoxes, box => box.Checked);
            });
            base.Show();
        }

        protected override View CreateView(BindingManager bindingManager)
        {
            var view = Inflater.Inflate(Resource.Layout.sortby_dialog, null);
            _sortByBoxes = FindGroup(view, Resource.Id.sortby_dialog_date, Resource.Id.sortby_dialog_name, Resource.Id.sortby_dialog_clocktype);
            _directionBoxes = FindGroup(view, Resource.Id.sortby_dialog_asc, Resource.Id.sortby_dialog_desc);
            // Setting Checked fires the CheckedChange handlers attached by FindGroup, which
            // uncheck the rest of the group.
            _sortByBoxes[(int)SortBy.Value].Checked = true;
            _directionBoxes[(int)SortDirection.Value].Checked = true;
            return view;
        }

        private static CheckBox[] FindGroup(View view, params int[] ids)
        {
            var group = ids.Select(id => view.FindViewById<CheckBox>(id)).ToArray();
            foreach (var box in group)
            {
                // Checking a box unchecks the others in its group. Unchecking is undone when it
                // leaves no box checked, so tapping the already checked box keeps it checked.
                box.CheckedChange += (sender, e) =>
                {
                    if (!e.IsChecked)
                    {
                        // One box of the group stays checked.
                        box.Checked = !group.Any(other => other.Checked);
                        return;
                    }

                    foreach (var other in group.Where(other => other != box))
                    {
                        // This re-enters the other box's handler with IsChecked false; because the
                        // current box is checked, Any returns true and the other box stays
                        // unchecked.
                        other.Checked = false;
                    }
                };
            }

            return group;
        }
    }
}
