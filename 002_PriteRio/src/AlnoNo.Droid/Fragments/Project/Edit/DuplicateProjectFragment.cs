/*
 * Asks for the name of a project copy. The input is pre-filled with the view model's new name
 * derived from the current project's name.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Project.EnterName;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.Edit
{
    public class DuplicateProjectFragment : ProjectEnterNameFragment<DuplicateProjectViewModel>
    {
        public DuplicateProjectFragment(DuplicateProjectViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, bindingManager)
        {
        }

        public override string Title => this.GetFormat(Resource.String.action_duplicate);

        public override string SubTitle => this.GetFormat(Resource.String.ProjectEnterNameSubtitle);

        protected override string GetInitialProjectName() => ViewModel.GetNewProjectName(ViewModel.Project.Name);
    }
}
