/*
 * Two tabs switch a child container between the program fragment matching the program type and the
 * week graph. On each switch the FragmentFactory makes a new child, which gets the same
 * ProgramModel observable, so both work on one program. The selected tab index is a field, so the
 * last tab is shown again when the view is recreated. The accept menu item hands the current
 * program to AcceptCommand, and back on the graph tab first returns to the details tab.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;
using AlnoNo.Views;

namespace AlnoNo.Droid.Fragments.Program;

/// <summary>
/// Edits a program of a channel: its details in the program fragment of its type, and its week as a graph.
/// </summary>
public abstract class ProgramFragmentBase
    : FragmentBase<ProjectViewModel>, IProgramView
{
    private readonly BindingManager _bindingManager;
    private readonly FragmentFactory _fragmentFactory;
    /// <summary>
    /// Tab views are kept in tab order, so a list position equals the tab index used by ShowTab.
    /// </summary>
    private readonly List<View> _tabViews = new();
    /// <summary>
    /// Starts at 0, the details tab. OnViewCreated does not reset it.
    /// </summary>
    private int _tabIndex;

    protected ProgramFragmentBase(
        ProjectViewModel viewModel,
        BindingManager bindingManager,
        FragmentFactory fragmentFactory)
        : base(viewModel, Resource.Layout.graphaware_fragment)
    {
        _bindingManager = bindingManager;
        _fragmentFactory = fragmentFactory;
    }

    public int ChannelIndex { get; set; }

    public ObservableObject<ProgramModel> ProgramModel { get; set; }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Without this flag Android does not call OnCreateOptionsMenu, and the accept item never
        // appears.
        HasOptionsMenu = true;
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
        inflater.Inflate(Resource.Menu.program_menu, menu);

        base.OnCreateOptionsMenu(menu, inflater);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        if (item.ItemId == Resource.Id.acceptMenuItem)
        {
            // The program value current at the time of the tap is passed, not the observable.
            ViewModel.AcceptCommand.Execute(ProgramModel.Value);
            return true;
        }

        return base.OnOptionsItemSelected(item);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // OnViewCreated can run again on the same instance after OnDestroyView. Clearing stops the
        // old views from piling up and shifting the indexes.
        _tabViews.Clear();
        SetupTab(view, Resource.Id.tabLayoutTab1TextView, 0, Resource.String.tab_details);
        SetupTab(view, Resource.Id.tabLayoutTab2TextView, 1, Resource.String.tab_graph);

        ShowTab(_tabIndex);
    }

    public override void OnDestroyView()
    {
        _bindingManager.RemoveAllBindings();
        base.OnDestroyView();
    }

    public override bool OnBackPressed()
    {
        // On the graph tab (index 1), back shows the details tab and consumes the press. Only on
        // the details tab does back reach the base.
        if (_tabIndex > 0)
        {
            ShowTab(0);
            return true;
        }

        return base.OnBackPressed();
    }

    private void SetupTab(View view, int viewId, int index, int textId)
    {
        var textView = view.FindViewById<TextView>(viewId);
        textView.Text = this.GetFormat(textId);
        // Clicking the tab runs OnTabClicked with this tab's index as the parameter.
        _bindingManager.AddBinding(textView, new Command<int>(OnTabClicked), index);
        _tabViews.Add(textView);
    }

    private void OnTabClicked(int index)
    {
        // Tapping the tab that is already selected does not rebuild the child fragment.
        if (index != _tabIndex)
        {
            ShowTab(index);
        }
    }

    private void ShowTab(int index)
    {
        _tabIndex = index;
        for (var i = 0; i < _tabViews.Count; i++)
        {
            _tabViews[i].Selected = i == index;
        }

        FragmentBase fragment;
        if (index == 0)
        {
            var programFragment = (ProgramFragment)_fragmentFactory.CreateFragment(GetProgramFragmentType());
            programFragment.ProgramModel = ProgramModel;
            fragment = programFragment;
        }
        else
        {
            var graphFragment = _fragmentFactory.CreateWeekGraphFragment();
            graphFragment.ChannelIndex = ChannelIndex;
            graphFragment.ProgramModel = ProgramModel;
            fragment = graphFragment;
        }

        // Replace swaps in a new child instance each time, so anything kept only in the old
        // child's fields is dropped.
        ChildFragmentManager.BeginTransaction()
            .Replace(Resource.Id.fragment_container, fragment)
            .Commit();
    }

    private Type GetProgramFragmentType()
    {
        // Calendar and Exception get their own fragments; every other program type uses the week
        // fragment.
        switch (ProgramModel.Value.ProgramType)
        {
            case Core.Arp.ProgramType.Calendar:
                return typeof(CalendarProgramFragment);
            case Core.Arp.ProgramType.Exception:
                return typeof(ExceptionProgramFragment);
            default:
                return typeof(WeekProgramFragment);
        }
    }
}
