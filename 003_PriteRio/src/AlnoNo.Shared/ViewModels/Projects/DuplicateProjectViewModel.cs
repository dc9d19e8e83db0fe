/*
 * Fills the base view model's apply hook with a duplicate step: ProjectManager copies the current
 * Project under the entered ProjectName, and the new entity is returned.
 */
using AlnoNo.Components;
using AlnoNo.Database.Entities;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Projects
{
    public class DuplicateProjectViewModel : ProjectChangeNameViewModel
    {
        public DuplicateProjectViewModel(INavigationService navigationService, II18NService i18NService, ProjectManager projectManager) : base(navigationService, i18NService, projectManager)
        {
        }

        protected override ProjectEntity OnApplyChangeProjectName()
        {
            return ProjectManager.Duplicate(Project, ProjectName);
        }
    }
}
