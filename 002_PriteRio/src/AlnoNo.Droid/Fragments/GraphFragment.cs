/*
 * Abstract base for fragments that draw schedules as a horizontal bar chart. Each range collection
 * from the subclass becomes one stacked bar whose segments take on or off colours along a value
 * axis from 0 to RangeMaximum, labelled as time of day. OnViewCreated finds and configures the
 * chart in the inflated layout, so InvalidateGraph must be called after it. InvalidateGraph
 * rebuilds the chart data, totals the on duration and counts switching cycles. It hands both
 * results to overridable hooks that do nothing unless a subclass overrides them.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.Core.Content;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Components.Charting;
using AlnoNo.Droid.Fragments.Project;
using AlnoNo.ViewModels;
using Plugin.CurrentActivity;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;

namespace AlnoNo.Droid.Fragments
{
    public abstract class GraphFragment<TViewModel> : FragmentBase<TViewModel>
        where TViewModel : ViewModelBase
    {

        /// <summary>
        /// Null until OnViewCreated assigns it, so any call to InvalidateGraph before then fails on
        /// this field.
        /// </summary>
        protected HorizontalBarChart _barChart;
        
        public abstract ClockSettings ClockSettings { get; }

        public abstract float RangeMaximum { get; }

        public abstract bool ScaleXEnabled { get; }

        public abstract bool ScaleYEnabled { get; }
        
        protected abstract IReadOnlyList<RangeCollection> GetRangeCollections();

        protected GraphFragment(TViewModel viewModel, int resId) : base(viewModel, resId)
        {
        }

        /// <summary>
        /// Receives the summed on-segment values from InvalidateGraph; the default ignores them.
        /// </summary>
        protected virtual void SetOnDuration(double onDuration)
        {
        }

        protected virtual void SetSwitchingCycles(int switchingCycles)
        {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The inflated layout must contain a HorizontalBarChart with id graph_view; View is
            // already set from OnCreateView at this point.
            _barChart = View.FindViewById<HorizontalBarChart>(Resource.Id.graph_view);

            _barChart.SetDrawBarShadow(false);
            _barChart.SetDrawValueAboveBar(false);
            _barChart.SetHighlightFullBarEnabled(false);
            _barChart.SetDrawGridBackground(false);
            _barChart.HighlightPerTapEnabled = false;
            _barChart.HighlightPerDragEnabled = false;
            _barChart.ExtraBottomOffset = 8f;
            _barChart.ScaleXEnabled = ScaleXEnabled;
            _barChart.ScaleYEnabled = ScaleYEnabled;

            // In a horizontal bar chart the Y axes run along the bars. The left one is hidden and
            // the right one carries labels; both span 0 to RangeMaximum, so stacked segments line
            // up with the labels.
            YAxis leftAxis = _barChart.AxisLeft;
            leftAxis.Enabled = false;
            leftAxis.AxisMinimum = 0f;
            leftAxis.AxisMaximum = RangeMaximum;
            leftAxis.GranularityEnabled = true;
            leftAxis.Granularity = 1f;

            YAxis rightAxis = _barChart.AxisRight;
            rightAxis.Enabled = true;
            rightAxis.AxisMinimum = 0f;
            rightAxis.AxisMaximum = RangeMaximum;
            rightAxis.SetDrawGridLines(true);
            rightAxis.SetDrawZeroLine(false);
            rightAxis.SetPosition(YAxis.YAxisLabelPosition.OutsideChart);
            rightAxis.ValueFormatter = new TimeOfDayAxisValueFormatter(_barChart, ClockSettings.CanSeconds, null);
            rightAxis.GranularityEnabled = true;
            rightAxis.Granularity = 1f;
            // With force true, 13 labels are spread evenly over the range, giving 12 intervals;
            // e.g. a RangeMaximum of 24 gives a label every 2 units.
            rightAxis.SetLabelCount(13, true);

            XAxis xAxis = _barChart.XAxis;
            xAxis.Enabled = true;
            xAxis.Position = XAxis.XAxisPosition.Bottom;
            xAxis.SetDrawGridLines(false);
            xAxis.GranularityEnabled = true;
            xAxis.Granularity = 1f;

            _barChart.Legend.Enabled = false;
            _barChart.Description.Enabled = false;
        }

        public void InvalidateGraph()
        {
            // Falls back to the current activity when the fragment has no context, e.g. when it is
            // not attached; the colours only need some context to resolve.
            Context context = Context ?? CrossCurrentActivity.Current.Activity;
            var offColor = new Java.Lang.Integer(ContextCompat.GetColor(context, Resource.Color.graphOffBackgroundColor));
            var onColor = new Java.Lang.Integer(ContextCompat.GetColor(context, Resource.Color.accentColor));
            // The return colours resolve to the same resources as the plain ones, so astro
            // segments are drawn in the same colours as the others.
            var returnOffColor = new Java.Lang.Integer(ContextCompat.GetColor(context, Resource.Color.graphOffBackgroundColor));
            var returnOnColor = new Java.Lang.Integer(ContextCompat.GetColor(context, Resource.Color.accentColor));

            var rangeCollections = GetRangeCollections();
            int dataSetCount = rangeCollections.Count;
            var barDataSets = new BarDataSet[dataSetCount];
            double onDuration = 0;
            var switchingCyclesCount = 0;
            // Records whether the previous segment was on. It is not reset between data sets, so
            // an on segment ending one bar followed by an on segment starting the next counts as
            // one cycle.
            bool isReturnTransitionOn = false;
            var chartValueProvider = new ChartValueProvider(false);
            for (int dataSetIndex = 0; dataSetIndex < dataSetCount; dataSetIndex++)
            {
                var channelColors = new List<Java.Lang.Integer>();
                var channelValues = new List<float>();

                foreach (ChartValue chartValue in chartValueProvider.GetChartValues(rangeCollections[dataSetIndex], RangeMaximum))
                {
                    channelValues.Add((float) chartValue.Value);
                    // A cycle is counted at each off-to-on change; e.g. segments off, on, on, off,
                    // on give 2 cycles, while onDuration adds the values of all three on segments.
                    if (chartValue.IsOn)
                    {
                        channelColors.Add(chartValue.IsAstro ? returnOnColor : onColor);
                        if (!isReturnTransitionOn)
                        {
                            switchingCyclesCount++;
                        }

                        onDuration += chartValue.Value;
                        isReturnTransitionOn = true;
                    }
                    else
                    {
                        channelColors.Add(chartValue.IsAstro ? returnOffColor : offColor);
                        isReturnTransitionOn = false;
                    }
                }

                // A single stacked entry per data set, with x counting down; e.g. three
                // collections get x = 3, 2, 1, which reverses their order along the axis.
                var channelEntry = new BarEntry((float) (dataSetCount - dataSetIndex), channelValues.ToArray());
                // The index label is never shown because the legend is disabled, and
                // EmptyValueFormatter keeps values from being drawn on the segments.
                var barDataSet = new BarDataSet(new[] { channelEntry }, dataSetIndex.ToString())
                {
                    Colors = channelColors.ToArray(),
                    ValueFormatter = new EmptyValueFormatter()
                };
                barDataSets[dataSetIndex] = barDataSet;
            }

            // Both totals cover all data sets together, not a single channel.
            SetOnDuration(onDuration);
            SetSwitchingCycles(switchingCyclesCount);

            // Replacing Data and then calling Invalidate redraws the chart with the new bars.
            _barChart.Data = new BarData(barDataSets);
            
            _barChart.Invalidate();
        }
    }
}
