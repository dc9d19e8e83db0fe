/*
 * Shared base for screens that collect a project name. Every change to ProjectName runs a
 * validation that sets ProjectNameError and the flag behind AcceptCommand's can-execute state.
 * Subclasses supply the clock type and may tighten CanAccept, refine HasNameChanged or extend
 * OnAccept. Accepting marks IsAccepted and closes the navigation entry identified by
 * NavigationUid.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Projects
{
    public abstract class ProjectEnterNameViewModel : ViewModelBase
    {
        /// <summary>
        /// Result of the last name validation; it is false until a name passes, so accept starts
        /// disabled.
        /// </summary>
        private bool _canAccept;

        public ObservableObject<string> ProjectName { get; } = new ObservableObject<string>(string.Empty);

        public ObservableObject<ProjectNameErrorType> ProjectNameError { get; } = new ObservableObject<ProjectNameErrorType>(ProjectNameErrorType.NoError);

        public ObservableObject<ClockType> SelectedClockType { get; } = new ObservableObject<ClockType>(ClockType.unknown);

        public abstract ClockType ClockType { get; }

        protected ProjectEnterNameViewModel(INavigationService navigationService, ProjectManager projectManager)
        {
            NavigationService = navigationService;
            ProjectManager = projectManager;
            // Both delegates are virtual, so the command follows any subclass overrides of
            // OnAccept and CanAccept.
            AcceptCommand = new Command(OnAccept, CanAccept);
            ProjectName.AddValueChangeListener(OnProjectNameChanged);
        }

        public Command AcceptCommand { get; }

        public bool IsAccepted { get; set; }

        public Guid NavigationUid { get; set; }

        public bool HasVariants { get; protected set; }

        public string GetNewProjectName(string newProjectName)
        {
            return ProjectManager.GetNewProjectName(newProjectName);
        }

        protected INavigationService NavigationService { get; }

        protected ProjectManager ProjectManager { get; }

        protected virtual void OnAccept()
        {
            IsAccepted = true;
            NavigationService.Close(NavigationUid, CloseBehaviour.Include);
        }

        protected virtual bool CanAccept()
        {
            return _canAccept;
        }

        /// <summary>
        /// Returning true here means every non-empty name is checked for conflicts; subclasses that
        /// edit an existing name override it to block accepting an unchanged one.
        /// </summary>
        protected virtual bool HasNameChanged(string name)
        {
            return true;
        }

        private void OnProjectNameChanged(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                {
                    ProjectNameError.SetValue(ProjectNameErrorType.EmptyError);
                    _canAccept = false;
                    return;
                }

                // An unchanged name is not an error to show, but there is nothing to accept
                // either.
                if (!HasNameChanged(name))
                {
                    ProjectNameError.SetValue(ProjectNameErrorType.NoError);
                    _canAccept = false;
                    return;
                }

                if (ProjectManager.ExistsProjectName(name))
                {
                    ProjectNameError.SetValue(ProjectNameErrorType.ComflictError);
                    _canAccept = false;
                }
                else
                {
                    ProjectNameError.SetValue(ProjectNameErrorType.NoError);
                    _canAccept = true;
                }
            }
            finally
            {
                // This runs in finally so the command re-queries CanAccept on every path,
                // including the early returns.
                AcceptCommand.ChangeCanExecute();
            }
        }
    }
}
