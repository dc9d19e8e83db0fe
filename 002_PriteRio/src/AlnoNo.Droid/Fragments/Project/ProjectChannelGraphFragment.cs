/*
 * Draws a year-long chart of when one channel of the project is switched on, for the year that is
 * current when the fragment is created, and shows totals for on time and switching cycles. The
 * range collections come from RangeCalculator over the channel's non-header programs. They are
 * recomputed whenever the channel's program list changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Components;
using AlnoNo.Core.Components.Charting;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components.Charting;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelGraphFragment : GraphFragment<ProjectViewModel>
    {
        private readonly BindingManager _bindingManager;
        private readonly int _channelIdx;
        private readonly RangeCalculator _rangeCalculator;
        private readonly ClockSettings _clockSettings;

        private TextView _onDurationTextView;
        private TextView _switchingCyclesTextView;

        /// <summary>
        /// One row per day of that year, 365 or 366 according to the current culture's calendar.
        /// </summary>
        private readonly int _rows;

        /// <summary>
        /// Fixed at construction; the chart does not move to a new year while the fragment lives.
        /// </summary>
        private readonly int _year;

        public ProjectChannelGraphFragment(ProjectViewModel viewModel, BindingManager bindingManager, int channelIdx)
            : base(viewModel, Resource.Layout.fragment_project_channel_program_graph)
        {
            _bindingManager = bindingManager;
            _channelIdx = channelIdx;
            _rangeCalculator = new RangeCalculator();
            _clockSettings = ViewModel.ClockSettings;
            _year = DateTime.Now.Year;
            _rows = CultureInfo.CurrentCulture.Calendar.GetDaysInYear(_year);
            StartDate = new DateTime(_year, 1, 1);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // These are found before the base setup runs, so the totals overrides below already
            // have their text views.
            _onDurationTextView = view.FindViewById<TextView>(Resource.Id.onDurationValueView);
            _switchingCyclesTextView = view.FindViewById<TextView>(Resource.Id.switchingCyclesValueView);

            base.OnViewCreated(view, savedInstanceState);

            _barChart.XAxis.ValueFormatter = new MonthDayAxisValueFormatter(_barChart, StartDate);
            // Twelve labels, one per month, formatted from StartDate.
            _barChart.XAxis.LabelCount = 12;

            _bindingManager.AddBinding<IEnumerable<ProgramItem>>(this, _ =>
            {
                InvalidateGraph();
            }, ViewModel.ChannelsPrograms[_channelIdx]);
        }

        protected override int CustomHomeAsUpIndicatorResourceId => -1;

        public DateTime StartDate { get; }

        public override bool ScaleXEnabled => false;
        public override bool ScaleYEnabled => true;

        public override ClockSettings ClockSettings => _clockSettings;


        /// <summary>
        /// Length of a day in the clock's time unit: 1440 minutes, or 60 × 1440 = 86400 seconds
        /// when the clock counts seconds.
        /// </summary>
        public override float RangeMaximum =>
            (_clockSettings.CanSeconds ? 60f : 1f) *
            1440f;

        protected override IReadOnlyList<RangeCollection> GetRangeCollections()
        {
            // Starts seven days before January 1 (for 2024 that is December 25, 2023), so the
            // calculator also sees the week before the year; these days are removed again below.
            var startDate = new DateTime(_year, 1, 1).AddDays(-7);
            var endDate = new DateTime(_year, 12, 31);

            var programModels = ViewModel.ChannelsPrograms[_channelIdx].Value
                .Where(v => !v.IsHeader)
                .Select(p => p.ProgramModel)
                .ToList();

            var rangeCollections = _rangeCalculator.CalculateProgramYearRangeCollections(programModels,
                ViewModel.ProjectSettings, _channelIdx,
                _clockSettings.CanSeconds, startDate, endDate);

            // Dropping seven leading entries lines the result up with StartDate only if the
            // calculator returns one collection per day, in order.
            return rangeCollections
                .Skip(7)
                .ToList();
        }

        protected override void SetSwitchingCycles(int switchingCycles)
        {
            base.SetSwitchingCycles(switchingCycles);

            _switchingCyclesTextView.Text = switchingCycles.ToString();
        }

        protected override void SetOnDuration(double onDuration)
        {
            base.SetOnDuration(onDuration);

            var canSeconds = ClockSettings.CanSeconds;
            // onDuration is in the clock's unit: a value of 90 is 1.5 minutes when the clock
            // counts seconds, and 90 minutes otherwise.
            var resultTimeSpan = canSeconds
                ? TimeSpan.FromSeconds(onDuration)
                : TimeSpan.FromMinutes(onDuration);
            var formatter = new OnDurationTimeFormatter(canSeconds);
            _onDurationTextView.Text = formatter.Format(resultTimeSpan);
        }
    }
}
