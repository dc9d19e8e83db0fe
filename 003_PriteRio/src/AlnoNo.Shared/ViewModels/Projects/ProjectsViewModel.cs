/*
 * Backs a project list screen. It loads project entities from the repository into an observable
 * collection ordered by the current sort key and direction, and exposes that collection or a
 * filtered copy of it through Projects. Commands open other screens, and the completion callbacks
 * of those screens insert, replace or open projects in the list. Each time the view appears, the
 * filter is cleared, the list is reloaded and any pending imports are inserted. Multi-select mode
 * shares SelectedProjects with delete and share, and switching the mode off clears that selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Database;
using AlnoNo.Database.Entities;
using AlnoNo.Database.Repositories;
using AlnoNo.Services;
using AlnoNo.ViewModels.Devices;
using AlnoNo.ViewModels.External;
using AlnoNo.Views;

namespace AlnoNo.ViewModels.Projects
{
    public class ProjectsViewModel : ViewModelBase
    {
        private readonly ProjectManager _projectManager;
        private readonly IProjectRepository _projectRepository;
        private readonly INavigationService _navigationService;
        private readonly BackgroundDataLoader<List<ProjectEntity>> _projectsBackgroundLoader;

        /// <summary>
        /// Holds the full, unfiltered list in sort order; InsertProjectSorted relies on this order
        /// for its binary search.
        /// </summary>
        private readonly ObservableRangeCollection<ProjectEntity> _projects;
        /// <summary>
        /// Null means no filter is active. Otherwise it is a snapshot copy, so projects inserted or
        /// removed later do not appear in it until ApplyFilter runs again.
        /// </summary>
        private List<ProjectEntity> _filteredProjects;
        private readonly ExternalImportResultViewModel _importResultViewModel;
        /// <summary>
        /// Set after imports with errors open the result screen, so that the next OnViewAppearing,
        /// on return from that screen, skips importing once instead of importing again.
        /// </summary>
        private bool _isImportDisabledOnce;

        // required by bindings
        public ObservableObject<IEnumerable<ProjectEntity>> Projects { get; } =
            new ObservableObject<IEnumerable<ProjectEntity>>(null!);
        public ObservableCollection<ProjectEntity> SelectedProjects { get; } = new ObservableCollection<ProjectEntity>();
        public ObservableObject<bool> IsMultiSelectableMode { get; } = new ObservableObject<bool>(false);
        public ObservableObject<bool> IsLoadingProjects { get; } = new ObservableObject<bool>(false);
        /// <summary>
        /// The list starts sorted by date in descending order.
        /// </summary>
        public ObservableObject<OrderDirection> SortDirection { get; } = new ObservableObject<OrderDirection>(OrderDirection.Desc);
        public ObservableObject<OrderBy> SortBy { get; } = new ObservableObject<OrderBy>(OrderBy.Date);

        /// <summary>
        /// Wires the commands and listeners; the public constructor chains here through this() and
        /// then sets the repository and services.
        /// </summary>
        private ProjectsViewModel()
        {
            NewProjectCommand = new Command(OnNewProject);
            UploadProjectCommand = new Command<ProjectEntity>(OnUploadProject);
            DuplicateProjectCommand = new Command<ProjectEntity>(OnDuplicateProject);
            RenameProjectCommand = new Command<ProjectEntity>(OnRenameProject);
            DeleteProjectsCommand = new Command<IEnumerable<ProjectEntity>>(OnDeleteProjects);
            ShareProjectsCommand = new Command<ShareProjectsCommandParameter>(OnShareProjects);
            NavigateToImportCommand = new Command(OnNavigateToImport);
            SyncProjectsCommand = new Command(OnSyncProjects);

            // Entering multi-select clears the text filter so that selection works on the full
            // list; leaving it clears the selection.
            IsMultiSelectableMode.AddValueChangeListener(v =>
            {
                if (v)
                {
                    OnStartMultiSelectableMode();
                }
                else
                {
                    OnCancelMultiSelectableMode();
                }
            });

            // Changing the sort key or the direction reloads the whole list from the repository
            // instead of reordering it in memory.
            SortBy.AddValueChangeListener(_ =>
            {
                LoadProjectsSorted();
            });

            SortDirection.AddValueChangeListener(_ =>
            {
                LoadProjectsSorted();
            });

            _projectsBackgroundLoader = new BackgroundDataLoader<List<ProjectEntity>>();
        }

        public ProjectsViewModel(IDatabaseEngine databaseEngine, INavigationService navigationService,
            ProjectManager projectManager, ExternalImportResultViewModel importResultViewModel) : this()
        {
            _projectRepository = databaseEngine.Projects;
            _projects = new ObservableRangeCollection<ProjectEntity>();
            _navigationService = navigationService;
            _projectManager = projectManager;
            _importResultViewModel = importResultViewModel;
            // Projects initially exposes the unfiltered collection without forcing a change event.
            Projects.SetValue(_projects, forceEventTrigger: false);
        }

        public Command NavigateToImportCommand { get; }

        public Command NewProjectCommand { get; }

        public Command<ProjectEntity> UploadProjectCommand { get; }

        public Command<ProjectEntity> DuplicateProjectCommand { get; }

        public Command<ProjectEntity> RenameProjectCommand { get; }

        public Command<ShareProjectsCommandParameter> ShareProjectsCommand { get; }

        public Command<IEnumerable<ProjectEntity>> DeleteProjectsCommand { get; }

        public Command SyncProjectsCommand { get; }

        public ProjectEntity? ActiveProject { get; private set; }

        /// <summary>
        /// Order matters here: the filter is reset, then a forced reload replaces the list, and
        /// only then are imported projects inserted into the fresh, sorted list.
        /// </summary>
        public override void OnViewAppearing()
        {
            base.OnViewAppearing();
            ApplyFilter(null);
            LoadProjects(true);
            Import();
        }

        public void ApplyFilter(string? text)
        {
            // A null or empty text restores the full list.
            if (string.IsNullOrEmpty(text))
            {
                _filteredProjects = null;
            }
            else
            {
                // Matches a case-insensitive substring in the current culture, so "clo" matches
                // "My Clock".
                _filteredProjects = _projects.Where(p =>
                    p.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            }

            // The cast gives both operands of ?? the same type, so Projects gets the filtered copy
            // when one exists and the full list otherwise.
            Projects.SetValue((IEnumerable<ProjectEntity>)_filteredProjects ?? _projects, forceEventTrigger: true);
        }

        public void ClearFilter()
        {
            ApplyFilter(null);
        }

        public void OnProjectSelected(ProjectEntity project)
        {
            // In multi-select mode a tap does not open the editor.
            if (!(bool)IsMultiSelectableMode)
            {
                OnEditProject(project);
            }
        }

        /// <summary>
        /// async void, so exceptions from ImportAsync are not observed by any caller. Successful
        /// results are inserted in sort order, and failed ones are collected for the result screen.
        /// </summary>
        private async void Import()
        {
            if (_isImportDisabledOnce)
            {
                _isImportDisabledOnce = false;
                return;
            }

            var importResults = await _projectManager.ImportAsync();
            var errors = new List<ProjectManager.ProjectImportResult>();
            foreach (var result in importResults)
            {
                if (result.ErrorType != ProjectManager.ProjectImportErrorType.Success)
                {
                    errors.Add(result);
                    continue;
                }

                InsertProjectSorted(result.Project);
            }

            if (errors.Count > 0)
            {
                // The flag is set before navigating, so it is already in place when this view
                // appears again.
                _isImportDisabledOnce = true;
                _importResultViewModel.Update(errors);
                _navigationService.NavigateTo(NavigationId.ExternalImportResult);
            }
        }

        private void OnEditProject(ProjectEntity project)
        {
            // Load clock definition
            var arp = _projectManager.Load(project);
            // If loading returns null, nothing happens and the user stays on the list.
            if (arp != null)
            {
                _navigationService.NavigateTo<IView<ProjectViewModel>>(NavigationId.EditProject, view=> view.ViewModel.Update(project, arp), _ => {});
            }
        }

        private void OnNavigateToImport()
        {
            _navigationService.NavigateTo(NavigationId.DownloadProject);
        }

        private void OnNewProject()
        {
            // The first callback initialises the dialog with its view id. The second runs when the
            // dialog closes and, if it was accepted, creates the project, inserts it into the list
            // and opens it in the editor.
            _navigationService.NavigateTo<IView<NewProjectViewModel>>(NavigationId.NewProject,
                view => view.ViewModel.Initialize(view.Uid), view =>
                {
                    if (view.ViewModel.IsAccepted)
                    {
                        var project = _projectManager.Create(view.ViewModel.ProjectName.Value, view.ViewModel.SelectedClockType.Value);
                        InsertProjectSorted(project);
                        OnEditProject(project);
                    }
                });
        }

        private void OnUploadProject(ProjectEntity project)
        {
            _navigationService.NavigateTo<IView<UploadViewModel>>(NavigationId.UploadProject,
                view => view.ViewModel.Project = project, null);
        }

        private void OnDuplicateProject(ProjectEntity project)
        {
            _navigationService.NavigateTo<IView<DuplicateProjectViewModel>>(NavigationId.DuplicateProject,
                view =>
                {
                    view.ViewModel.NavigationUid = view.Uid;
                    view.ViewModel.Update(project);
                },
                view =>
                {
                    if (view.ViewModel.IsAccepted)
                    {
                        InsertProjectSorted(view.ViewModel.ChangedProject);
                    }
                });
        }

        private void OnDeleteProjects(IEnumerable<ProjectEntity> projects)
        {
            // When the argument is SelectedProjects itself, removing items from it while it is
            // being enumerated would break the loop, so it is cleared once after the loop instead.
            var shouldClearAll = ReferenceEquals(projects, SelectedProjects);
            foreach (var project in projects)
            {
                // The manager removes only projects that were actually in the list.
                if (_projects.Remove(project))
                {
                    _projectManager.Remove(project);
                }

                if (!shouldClearAll)
                {
                    SelectedProjects.Remove(project);
                }
            }

            if (shouldClearAll)
            {
                SelectedProjects.Clear();
            }

            // Leaving multi-select also clears the selection through the listener that the
            // constructor registers.
            TurnMultiSelectableModeOff();
        }

        private void OnRenameProject(ProjectEntity project)
        {
            _navigationService.NavigateTo<IView<RenameProjectViewModel>>(NavigationId.RenameProject, view =>
            {
                view.ViewModel.NavigationUid = view.Uid;
                view.ViewModel.Update(project);
            }, view =>
            {
                if (view.ViewModel.IsAccepted)
                {
                    // The renamed project replaces the old one at the same index and is not
                    // re-sorted, even when sorting is by name. If the old one is no longer in the
                    // list, the collection is only refreshed.
                    var index = _projects.IndexOf(project);
                    if (index >= 0)
                    {
                        _projects.ReplaceRange(index, 1, new[] { view.ViewModel.ChangedProject });
                    }
                    else
                    {
                        _projects.Refresh();
                    }
                }
            });
        }

        private void OnShareProjects(ShareProjectsCommandParameter parameter)
        {
            // Sharing always ends multi-select mode, which clears the selection.
            _projectManager.Share(parameter.Projects, parameter.Title, parameter.View);
            TurnMultiSelectableModeOff();
        }

        private async void OnSyncProjects()
        {
            await _projectManager.SyncExportFolderAsync();
        }

        private void OnStartMultiSelectableMode()
        {
            ClearFilter();
        }

        private void OnCancelMultiSelectableMode()
        {
            SelectedProjects.Clear();
        }

        private void TurnMultiSelectableModeOff()
        {
            IsMultiSelectableMode.SetValue(false, forceEventTrigger: true);
        }

        private void InsertProjectSorted(ProjectEntity project)
        {
            // Binary search over a snapshot of the list, using a comparer built from the current
            // sort settings. For example, with dates sorted descending as 10, 8, 5 and a new date
            // of 7, the search returns ~2, which is -3, and ~(-3) gives insertion index 2.
            var index = Array.BinarySearch(
                _projects.ToArray(),
                project,
                comparer: new ProjectComparer((OrderDirection)SortDirection, (OrderBy)SortBy)
            );

            if (index < 0)
            {
                // A negative result is the bitwise complement of the insertion point.
                _projects.Insert(~index, project);
            }
            else if (index >= 0 && index < _projects.Count && _projects[index].Id == project.Id)
            {
                // In case project was already inserted to list (menu click -> some action -> back -> another action -> back)
                _projects.Refresh();
            }
            else
            {
                // An equal sort key with a different Id inserts the new project next to the
                // matching one.
                _projects.Insert(index, project);
            }
        }

        public void LoadProjects(bool force)
        {
            // Without force, a reload happens only when the list is empty.
            if (_projects.Count == 0 || force)
            {
                LoadProjectsSorted();
            }
        }

        private void LoadProjectsSorted()
        {
            LoadProjectsSorted((OrderDirection)SortDirection, (OrderBy)SortBy);
        }

        private void LoadProjectsSorted(OrderDirection direction, OrderBy orderBy)
        {
            List<ProjectEntity> sortedProjects;
            // Clock type is sorted in memory by enum name, while date and name ordering are left
            // to the repository. An unknown key returns early and leaves the list unchanged.
            switch (orderBy)
            {
                case OrderBy.ClockType:
                    var projects = _projectRepository.GetAll();
                    if (direction == OrderDirection.Asc)
                    {
                        sortedProjects = projects.OrderBy(p => ((ClockType) p.ClockType).ToString()).ToList();
                    }
                    else
                    {
                        sortedProjects = projects.OrderByDescending(p => ((ClockType) p.ClockType).ToString()).ToList();
                    }
                    break;
                case OrderBy.Date:
                    sortedProjects = _projectRepository.GetAllOrdered(direction, p => p.Updated);
                    break;
                case OrderBy.Name:
                    sortedProjects = _projectRepository.GetAllOrdered(direction, p => p.Name);
                    break;
                default:
                    return;
            }

            // ReplaceRange swaps the whole contents of the collection that Projects shows when no
            // filter is active.
            _projects.ReplaceRange(sortedProjects);
        }

        /// <summary>
        /// Bundles the arguments that the share command passes on to ProjectManager.Share.
        /// </summary>
        public class ShareProjectsCommandParameter
        {
            public IList<ProjectEntity> Projects { get; set; }

            public Func<IList<string>, string> Title { get; set; }

            public object View { get; set; }
        }

        // https://stackoverflow.com/questions/7296277/how-to-implement-2-way-sorting-of-a-sorted-collection-using-binarysearch/17536185
        private class ProjectComparer : IComparer<ProjectEntity>
        {
            private readonly OrderDirection _orderDirection;
            private readonly OrderBy _orderBy;

            /// <summary>
            /// Captures the sort settings when it is constructed; InsertProjectSorted builds a new
            /// comparer on every call, so it always reflects the current SortBy and SortDirection.
            /// </summary>
            public ProjectComparer(OrderDirection orderDirection, OrderBy orderBy)
            {
                _orderDirection = orderDirection;
                _orderBy = orderBy;
            }

            /// <inheritdoc cref="IComparer{T}.Compare"/>
            public int Compare(ProjectEntity x, ProjectEntity y)
            {
                // For an unhandled sort key every pair compares equal, so BinarySearch returns an
                // existing index and the project is inserted there.
                var result = 0;
                switch (_orderBy)
                {
                    case OrderBy.ClockType:
                        // Clock types compare by their enum names using ordinal comparison.
                        result = String.Compare(((ClockType) x.ClockType).ToString(), ((ClockType)y.ClockType).ToString(), StringComparison.Ordinal);
                        break;
                    case OrderBy.Name:
                        result = String.Compare(x.Name, y.Name, StringComparison.Ordinal);
                        break;
                    case OrderBy.Date:
                        result = x.Updated.CompareTo(y.Updated);
                        break;
                }

                // Descending order negates the result. For example, Updated 10 against 8 gives 1,
                // which becomes -1, so the later date sorts first.
                if (_orderDirection == OrderDirection.Desc)
                {
                    result *= -1;
                }

                return result;
            }
        }
    }
}
