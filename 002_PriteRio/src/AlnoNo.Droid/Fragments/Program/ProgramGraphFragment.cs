/*
 * Draws the program's week as a bar chart. The ranges come from RangeCalculator for the given
 * channel. A binding on ProgramModel redraws the graph whenever the observable signals a change,
 * and runs once at start. The Y range spans one day, counted in minutes or in seconds depending on
 * the clock.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components.Charting;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Program;

/// <summary>
/// Shows the week of the edited program as a graph, one bar a day.
/// </summary>
public class ProgramGraphFragment
    : GraphFragment<ProjectViewModel>
{
    private readonly BindingManager _bindingManager;
    private readonly RangeCalculator _rangeCalculator = new();

    public ProgramGraphFragment(
        ProjectViewModel viewModel,
        BindingManager bindingManager)
        : base(viewModel, Resource.Layout.graph_week)
    {
        _bindingManager = bindingManager;
    }

    public int ChannelIndex { get; set; }

    public ObservableObject<ProgramModel> ProgramModel { get; set; }

    public override ClockSettings ClockSettings => ViewModel.ClockSettings;

    /// <summary>
    /// One day is 1440 minutes. A clock that can switch on seconds uses 60 × 1440 = 86400.
    /// </summary>
    public override float RangeMaximum => (ClockSettings.CanSeconds ? 60f : 1f) * 1440f;

    public override bool ScaleXEnabled => false;

    public override bool ScaleYEnabled => true;

    protected override int CustomHomeAsUpIndicatorResourceId => -1;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        _barChart.XAxis.ValueFormatter = new WeekDayAxisValueFormatter(Context);
        _barChart.XAxis.LabelCount = 7;

        // Execute draws the graph once straight away instead of waiting for the first change.
        _bindingManager.AddBinding<ProgramModel>(this, _ => InvalidateGraph(), ProgramModel).Execute();
    }

    public override void OnDestroyView()
    {
        _bindingManager.RemoveAllBindings();
        base.OnDestroyView();
    }

    protected override IReadOnlyList<RangeCollection> GetRangeCollections()
    {
        // Monday first; the day axis labels the bars from Sunday on.
        var days = _rangeCalculator.CalculateProgramDayRangeCollections(
            ProgramModel.Value, ViewModel.ProjectSettings, ChannelIndex, ClockSettings.CanSeconds);

        // With days indexed Monday 0 to Sunday 6, Skip(6) gives [Sunday] and Take(6) gives Monday
        // to Saturday. The result runs Sunday, Monday, …, Saturday.
        return days.Skip(6).Concat(days.Take(6)).ToList();
    }
}
