/*
 * Prepares an imported model for project creation. Update resets acceptance and stores the name
 * and model. For an adapter whose clock type has several associated variants, it also asks the
 * user to pick one. Accepting creates the project through ProjectManager, then lets the optional
 * WhenAccepted callback decide whether the base accept step runs. Call Update before ClockType or
 * OnAccept, since both read the stored model.
 */
using System;
using System.Threading.Tasks;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Database;
using AlnoNo.Services;
using AlnoNo.Services.View;

namespace AlnoNo.ViewModels.Projects
{
    public class ImportProjectViewModel : ProjectEnterNameViewModel
    {
        private DranebexModel _dranebexModel;
        private readonly IViewService _viewService;

        public Func<bool> WhenAccepted { get; set; }
        
        public ImportProjectViewModel(INavigationService navigationService, ProjectManager projectManager, IViewService viewService) : base(navigationService, projectManager)
        {
            _viewService = viewService;
        }

        public void Update(string projectName, DranebexModel dranebexModel, bool isAdapter)
        {
            this.IsAccepted = false;
            this.ProjectName.SetValue(projectName);
            this._dranebexModel = dranebexModel;
            // This must follow storing the model, because ClockType reads it.
            this.SelectedClockType.SetValue(ClockType);
            var variants = _dranebexModel.File.ClockType.GetAssociatedVariants();
            // The non-short-circuit & evaluates both sides. The picker opens only for an adapter
            // import with at least two variants, and variants[0] is preselected.
            if (variants.Count > 1 & isAdapter)
            {
                HasVariants = true;
                var picker = new ValuePickerViewModel() { Title = "Please select project type", };
                picker.Add(string.Empty, variants, variants[0], v => v.GetClockFullName());
                // Update returns before the user picks. The continuation runs on the captured
                // synchronization context and then writes the chosen type into the model and
                // SelectedClockType.
                _viewService.PickValueAsync(picker).ContinueWith(t =>
                {
                    ClockType clockType = (ClockType) t.Result[0];
                    this._dranebexModel.File.ClockType = clockType;
                    this.SelectedClockType.SetValue(clockType);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        protected override void OnAccept()
        {
            ProjectManager.Create(ProjectName, _dranebexModel, true);
            // A missing callback counts as true, so base.OnAccept runs by default. A false result
            // skips it, but the project has already been created.
            if (this.WhenAccepted?.Invoke() ?? true)
            {
                base.OnAccept();
            }
        }

        public override ClockType ClockType => _dranebexModel.File.ClockType;
    }
}
