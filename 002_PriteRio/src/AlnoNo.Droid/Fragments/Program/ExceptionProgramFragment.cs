/*
 * Puts an exception calendar view in front of every section the calendar and week fragments add,
 * so it becomes the first section in the list.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;

namespace AlnoNo.Droid.Fragments.Program;

public class ExceptionProgramFragment
    : CalendarProgramFragment
{
    public ExceptionProgramFragment(
        IViewService viewService,
        ViewModels.Projects.ProjectViewModel viewModel,
        BindingManager bindingManager)
        : base(viewService, viewModel, bindingManager)
    {
    }

    protected override void FillAdapter(ProgramSectionAdapter adapter)
    {
        adapter.Add(Resource.Layout.view_program_exception_calendar);

        base.FillAdapter(adapter);
    }
}
