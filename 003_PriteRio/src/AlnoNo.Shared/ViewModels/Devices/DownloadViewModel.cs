/*
 * Device list used for downloading a project from a device; when a download finishes it opens the
 * project import page with the received data.
 */
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Ble;
using AlnoNo.Services;
using AlnoNo.Views;
using AlnoNo.ViewModels.Projects;
using AlnoNo.Components;

namespace AlnoNo.ViewModels.Devices
{
    public class DownloadViewModel : DevicesAwareViewModelBase
    {
        private readonly INavigationService _navigationService;

		public DownloadViewModel(INavigationService navigationService, IBleService bleService, IDeviceExceptionHandlerService deviceExceptionHandlerService, ChainValidator chainValidator)
			: base(bleService, deviceExceptionHandlerService, chainValidator)
		{
            _navigationService = navigationService;
        }

		public void OnDownloadFinished(string name, DranebexModel dranebexModel, bool isAdapter)
		{
			// The first callback gives the import view model its view's Uid plus the downloaded
			// name, model and adapter flag; the second moves on to the project list only if the
			// import was accepted.
			_navigationService.NavigateTo<IView<ImportProjectViewModel>>(NavigationId.ImportProject,
				view =>
				{
					view.ViewModel.NavigationUid = view.Uid;
					view.ViewModel.Update(name, dranebexModel, isAdapter);
				},
				view =>
				{
					if (view.ViewModel.IsAccepted)
					{
						_navigationService.NavigateTo(NavigationId.Projects);
					}
				});
		}
	}
}
