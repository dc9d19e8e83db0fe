/*
 * Binds a yearly program row: twelve month labels enabled for the months the program runs in, a
 * bar of month ranges out of 12, and a year label and icons set from the program's Period and
 * FloatingHoliday. It then leaves the rest of the binding to the week program holder it extends.
 * It hides the type icon so the exception subclass can show it.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AlnoNo.Components;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelYearProgramItemViewHolder : ProjectChannelWeekProgramItemViewHolder
    {
        /// <summary>
        /// Month labels in calendar order, index 0 for January through 11 for December, matched to
        /// the indices GetNextOnMonth returns.
        /// </summary>
        private readonly List<TextView> _months;

        private readonly HorizontalRangeLineView _monthsRange;
        protected readonly ImageView _progTypeImage;
        protected readonly ImageView _yearlyImage;
        protected readonly ImageView _movableImage;
        protected readonly TextView _yearLabel;

        public ProjectChannelYearProgramItemViewHolder(ProjectViewModel viewModel, View itemView,
            RangeCalculator rangeCalculator, TextFormatter textFormatter,
            IDragDropListener<ItemViewHolder<ProgramItem>> startDragListener) : base(viewModel, itemView,
            rangeCalculator, textFormatter, startDragListener)
        {
            _months = new List<TextView>
            {
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth1View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth2View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth3View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth4View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth5View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth6View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth7View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth8View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth9View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth10View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth11View),
                itemView.FindViewById<TextView>(Resource.Id.dayInfoItemYearMonth12View)
            };
            _monthsRange = itemView.FindViewById<HorizontalRangeLineView>(Resource.Id.programItemYearMonthsView);
            _progTypeImage = itemView.FindViewById<ImageView>(Resource.Id.programItemProgTypeView);
            _yearlyImage = itemView.FindViewById<ImageView>(Resource.Id.programItemYearlyImage);
            _movableImage = itemView.FindViewById<ImageView>(Resource.Id.programItemMovableImage);
            _yearLabel = itemView.FindViewById<TextView>(Resource.Id.programItemYearLabel);
        }

        public override void DoBind(ProgramItem item)
        {
            // Reset here because the exception subclass turns it on after this bind; ordinary year
            // rows keep it hidden.
            _progTypeImage.Visibility = ViewStates.Invisible;
            var programModel = item.ProgramModel;
            // All months start disabled, since a recycled holder still shows the previous item's
            // months.
            foreach (var monthView in _months)
            {
                monthView.Enabled = false;
            }

            // Passing -1 asks for the first on month; each later call returns the next one after
            // m, and any negative value ends the loop.
            var m = programModel.GetNextOnMonth(-1);
            while (m > -1)
            {
                _months[m].Enabled = true;
                m = programModel.GetNextOnMonth(m);
            }

            _monthsRange.Maximum = 12;
            _monthsRange.RangeCollection =
                _rangeCalculator.CalculateProgramMonthRangeCollection(programModel);
            // With Period 0 and FloatingHoliday 0, only the year label shows. With a nonzero
            // Period and FloatingHoliday 0, the yearly icon shows and the label is hidden. A
            // nonzero FloatingHoliday shows the label and both the yearly and movable icons.
            _yearLabel.Visibility = programModel.Period != 0 && programModel.FloatingHoliday == 0
                ? ViewStates.Invisible
                : ViewStates.Visible;
            // The text is set even when the label is hidden.
            _yearLabel.Text = programModel.StartYear.ToString();
            _movableImage.Visibility = programModel.FloatingHoliday == 0 ? ViewStates.Invisible : ViewStates.Visible;
            _yearlyImage.Visibility = programModel.Period == 0 && programModel.FloatingHoliday == 0
                ? ViewStates.Invisible
                : ViewStates.Visible;

            // Called last, after the year-specific views are set.
            base.DoBind(item);
        }
    }
}
