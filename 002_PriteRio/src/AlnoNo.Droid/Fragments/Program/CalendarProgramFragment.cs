/*
 * Adds the calendar program's own sections to the adapter in display order (start date, movable
 * switch, start section, exception view) and then lets the week fragment append its switch-on and
 * switch-off day sections.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;

namespace AlnoNo.Droid.Fragments.Program;

public class CalendarProgramFragment
    : WeekProgramFragment
{
    public CalendarProgramFragment(
        IViewService viewService,
        ViewModels.Projects.ProjectViewModel viewModel,
        BindingManager bindingManager)
        : base(viewService, viewModel, bindingManager)
    {
    }

    protected override void FillAdapter(ProgramSectionAdapter adapter)
    {
        adapter.Add(Resource.Layout.view_program_start_date);
        adapter.Add(Resource.Layout.edit_program_switch_movable_section);
        adapter.Add(Resource.Layout.edit_program_start_section);
        adapter.Add(Resource.Layout.view_program_exception);

        base.FillAdapter(adapter);
    }
}
