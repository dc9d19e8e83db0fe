/*
 * About screen: AboutItems mixes plain name/value rows from the application information service
 * with rows that carry a navigation command to the imprint, licence agreement, privacy policy or
 * open source licences pages. The commands are created in the private constructor, which the
 * public one chains to, and only reach the navigation service when they run. AboutItems is built
 * in OnViewCreated, so it is null before the view is created and a new array replaces it on every
 * creation.
 */
using AlnoNo.Services;
using AlnoNo.Components.About;
using System.Collections.Generic;

namespace AlnoNo.ViewModels.Other
{
    public class AboutViewModel : ViewModelBase
    {
        private readonly IApplicationInformationService _applicationInformationService;
        private readonly II18NService _i18NService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Only creates the four navigation commands; the public constructor calls it before
        /// storing the services.
        /// </summary>
        private AboutViewModel()
        {
            NavigateToImprintCommand = new Command(() =>
            {
                NavigateTo(NavigationId.Imprint);
			}
			);
			NavigateToLicenceAgreementCommand = new Command(() =>
			{
				NavigateTo(NavigationId.LicenceAgreement);
			}
			);
			NavigateToLicencesCommand = new Command(() =>
            {
                NavigateTo(NavigationId.OpenSourceLicences);
			}
			);
			NavigateToPrivacyPolicyCommand = new Command(() =>
			{
				NavigateTo(NavigationId.PrivacyPolicy);
			}
			);
		}

		public AboutViewModel(IApplicationInformationService applicationInformationService, II18NService i18NService, INavigationService navigationService)
           : this()
        {
            _applicationInformationService = applicationInformationService;
            _i18NService = i18NService;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Null until OnViewCreated has run.
        /// </summary>
        public IList<IAboutData> AboutItems { get; private set; }

        public Command NavigateToImprintCommand { get; }
		public Command NavigateToLicenceAgreementCommand { get; }
		public Command NavigateToLicencesCommand { get; }
		public Command NavigateToPrivacyPolicyCommand { get; }

		public override void OnViewCreated()
		{
			base.OnViewCreated();
            // Array order is display order: name, version, build date, then the four navigation
            // rows; the build date uses the current culture's short date format.
            AboutItems = new IAboutData[]
            {
                new AboutData { Name = _i18NService.Get(AboutNameTag), Value = _applicationInformationService.GetName() },
				new AboutData { Name = _i18NService.Get("about_version"), Value = _applicationInformationService.GetVersion() },
				new AboutData { Name = _i18NService.Get("about_builddate"), Value = _applicationInformationService.GetBuildDate().ToShortDateString() },
                new AboutNavigate { Name = _i18NService.Get("licenceagreement"), NavigateCommand = NavigateToLicenceAgreementCommand },
                new AboutNavigate { Name = _i18NService.Get("privacypolicy"), NavigateCommand = NavigateToPrivacyPolicyCommand },
                new AboutNavigate { Name = _i18NService.Get("about_opensourcelicences"), NavigateCommand = NavigateToLicencesCommand },
                new AboutNavigate { Name = _i18NService.Get("imprint"), NavigateCommand = NavigateToImprintCommand }
			};
		}

		private void NavigateTo(NavigationId navigationId)
        {
            _navigationService.NavigateTo(navigationId);
        }

        /// <summary>
        /// Localization key of the first About row.
        /// </summary>
        public string AboutNameTag
        {
            get
            {
                return "about_name";
            }
        }
    }
}
