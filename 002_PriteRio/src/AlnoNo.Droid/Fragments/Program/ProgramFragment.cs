/*
 * OnViewCreated builds a ProgramSectionAdapter that shares the ProgramModel observable, lets the
 * subclass add its sections through FillAdapter, and attaches the adapter to a vertical list.
 * ProgramModel must be set before the view is created; ProgramFragmentBase sets it right after
 * creating the fragment.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Services;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Program;

/// <summary>
/// Edits a program in the sections its program type has, listed one below the other.
/// </summary>
public abstract class ProgramFragment
    : FragmentBase<ProjectViewModel>
{
    private readonly IViewService _viewService;

    protected ProgramFragment(
        IViewService viewService,
        ProjectViewModel viewModel)
        : base(viewModel, Resource.Layout.edit_program_fragment)
    {
        _viewService = viewService;
    }

    public ObservableObject<ProgramModel> ProgramModel { get; set; }

    protected override int CustomHomeAsUpIndicatorResourceId => -1;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        var adapter = new ProgramSectionAdapter(_viewService, ViewModel)
        {
            ProgramModel = ProgramModel
        };
        FillAdapter(adapter);

        var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
        recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
        recyclerView.SetAdapter(adapter);
    }

    /// <summary>
    /// Empty by default, so a subclass that does not override it shows an empty list. Overrides add
    /// sections to the adapter before it is attached.
    /// </summary>
    protected virtual void FillAdapter(ProgramSectionAdapter adapter)
    {
    }
}
