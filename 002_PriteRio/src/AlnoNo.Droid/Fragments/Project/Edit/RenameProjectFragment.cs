/*
 * Asks for a new project name, starting from the view model's current ProjectName value.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Project.EnterName;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.Edit
{
    public class RenameProjectFragment : ProjectEnterNameFragment<RenameProjectViewModel>
    {
        public RenameProjectFragment(RenameProjectViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, bindingManager)
        {
        }

        public override string Title => this.GetFormat(Resource.String.action_rename);

        public override string SubTitle => this.GetFormat(Resource.String.ProjectEnterNameSubtitle);

        protected override string GetInitialProjectName() => ViewModel.ProjectName.Value;
    }
}
