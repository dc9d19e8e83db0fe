/*
 * Gives the program screen its switch-on days section followed by its switch-off days section;
 * subclasses add their own sections first and then call this override.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;

namespace AlnoNo.Droid.Fragments.Program;

public class WeekProgramFragment
    : ProgramFragment
{
    public WeekProgramFragment(
        IViewService viewService,
        ViewModels.Projects.ProjectViewModel viewModel,
        BindingManager bindingManager)
        : base(viewService, viewModel)
    {
    }

    protected override void FillAdapter(ProgramSectionAdapter adapter)
    {
        adapter.Add(Resource.Layout.view_program_switch_days_on);
        adapter.Add(Resource.Layout.view_program_switch_days_off);
    }
}
