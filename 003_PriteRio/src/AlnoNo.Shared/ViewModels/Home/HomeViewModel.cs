/*
 * Home screen commands that each navigate to one fixed destination: projects, project download
 * from devices, or device settings.
 */
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Home
{
	public class HomeViewModel : ViewModelBase
	{
		private readonly INavigationService _navigationService;

		/// <summary>
		/// Creates the commands; the public constructor chains here first, and the navigation
		/// service is only used when a command runs.
		/// </summary>
		private HomeViewModel()
		{
			NavigateToProjectsCommand = new Command(() =>
			{
				NavigateTo(NavigationId.Projects);
			});
			NavigateToDevicesCommand = new Command(() =>
			{
				// The devices command opens the DownloadProject page.
				NavigateTo(NavigationId.DownloadProject);
			});
            NavigateToDirectControlCommand = new Command(() =>
            {
                NavigateTo(NavigationId.DeviceSettings);
            });
        }

		public HomeViewModel(INavigationService navigationService)
		   : this()
		{
			_navigationService = navigationService;
		}

		public Command NavigateToProjectsCommand { get; }
		public Command NavigateToDevicesCommand { get; }
        public Command NavigateToDirectControlCommand { get; }
        

		private void NavigateTo(NavigationId navigationId)
		{
			_navigationService.NavigateTo(navigationId);
		}
	}
}
