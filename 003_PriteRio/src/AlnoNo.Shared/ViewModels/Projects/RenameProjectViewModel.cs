/*
 * Name-change page for renaming an existing project: applying the change passes the current
 * project and entered name to ProjectManager.Rename and returns the entity it gives back.
 */
using AlnoNo.Services;
using AlnoNo.Components;
using AlnoNo.Database.Entities;

namespace AlnoNo.ViewModels.Projects
{
    public class RenameProjectViewModel : ProjectChangeNameViewModel
    {
        public RenameProjectViewModel(INavigationService navigationService, II18NService i18NService, ProjectManager projectManager)
            : base(navigationService, i18NService, projectManager)
        {
        }

        protected override ProjectEntity OnApplyChangeProjectName()
        {
            return this.ProjectManager.Rename(this.Project, this.ProjectName);
        }
    }
}
