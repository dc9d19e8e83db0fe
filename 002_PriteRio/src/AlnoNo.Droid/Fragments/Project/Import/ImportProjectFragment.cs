/*
 * Asks for the name of an imported project, pre-filled with the view model's ProjectName value.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Project.EnterName;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.Import
{
    public class ImportProjectFragment : ProjectEnterNameFragment<ImportProjectViewModel>
    {
        public ImportProjectFragment(ImportProjectViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, bindingManager)
        {
        }

        public override string Title => this.GetFormat(Resource.String.action_import);

        public override string SubTitle => this.GetFormat(Resource.String.ProjectEnterNameSubtitle);

        protected override string GetInitialProjectName() => ViewModel.ProjectName.Value;
    }
}
