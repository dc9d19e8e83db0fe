/*
 * Supplies the title for the screen that creates a new program. It picks a string resource by the
 * bound program's type and formats it through the current activity.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Program.Edit
{
    public class NewProgramFragment : ProgramFragmentBase
    {
        public NewProgramFragment(ProjectViewModel viewModel, BindingManager bindingManager,
            FragmentFactory fragmentFactory)
            : base(viewModel, bindingManager, fragmentFactory)
        {
        }

        /// <summary>
        /// Formats through the activity that the CurrentActivity plugin reports, not through this
        /// fragment's own context.
        /// </summary>
        public override string Title => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity
            .GetFormat(GetTitleResource());

        /// <summary>
        /// Maps Week, Calendar and Exception to their new-program title strings; any other program
        /// type yields 0.
        /// </summary>
        private int GetTitleResource()
        {
            switch (ProgramModel.Value.ProgramType)
            {
                case Core.Arp.ProgramType.Week:
                    return Resource.String.edit_project_title_new_week_program;
                case Core.Arp.ProgramType.Calendar:
                    return Resource.String.edit_project_title_new_calendar_program;
                case Core.Arp.ProgramType.Exception:
                    return Resource.String.edit_project_title_new_exception_program;
                default:
                    return 0;
            }
        }
    }
}
