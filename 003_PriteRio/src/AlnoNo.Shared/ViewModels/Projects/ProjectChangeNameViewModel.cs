/*
 * Base for editing an existing project's name. Update loads the project and pre-fills the fields.
 * Accepting re-checks the name, lets the subclass apply the change, and stores the resulting
 * entity in ChangedProject before closing.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Database.Entities;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Projects
{
    public abstract class ProjectChangeNameViewModel : ProjectEnterNameViewModel
    {
        private readonly II18NService _i18nService;

        protected abstract ProjectEntity OnApplyChangeProjectName();

        protected ProjectChangeNameViewModel(INavigationService navigationService, II18NService i18NService, ProjectManager projectManager) : base(navigationService, projectManager)
        {
            _i18nService = i18NService;
        }

        public ProjectEntity Project { get; private set; }

        public ProjectEntity ChangedProject { get; private set; }

        public void Update(ProjectEntity project)
        {
            IsAccepted = false;
            // Project must be assigned before the fields are filled, because HasNameChanged and
            // the ClockType override both read it.
            Project = project;
            ProjectName.SetValue(Project.Name, false);
            SelectedClockType.SetValue(ClockType, false);
        }

        protected override void OnAccept()
        {
            if (ProjectManager.ExistsProjectName(ProjectName))
            {
                // The name is checked again at accept time, and a taken name throws a localized
                // exception before any change is applied.
                throw _i18nService.CreateException("message_projectAlreadyExists", ProjectName);
            }

            ChangedProject = OnApplyChangeProjectName();
            base.OnAccept();
        }

        protected override bool HasNameChanged(string name)
        {
            // The comparison ignores case, so renaming "Alpha" to "ALPHA" counts as unchanged and
            // leaves accept disabled.
            return !Project.Name.Equals(name, System.StringComparison.OrdinalIgnoreCase);
        }

        public override ClockType ClockType => (ClockType)(ushort)Project.ClockType;
    }
}
