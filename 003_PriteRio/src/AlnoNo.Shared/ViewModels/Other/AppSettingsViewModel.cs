/*
 * App settings page built on SettingsViewModel: the constructor loads the city and the
 * ask-before-paste flag from ISettingsService into observables, the Settings getter builds two
 * entries bound to them, and SettingsChangedCommand writes both back. DefaultLocation bypasses the
 * observables and reads and writes the settings service directly.
 */
using AlnoNo.Ble;
using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Services;
using AlnoNo.ViewModels.Settings;

namespace AlnoNo.ViewModels.Other
{
    public class AppSettingsViewModel : SettingsViewModel
    {
		private readonly ICityAndCountryService _cityAndCountryService;
		private readonly ISettingsService _settingsService;
		private readonly SettingsBuilder _settingsBuilder;
		private SettingEntries _settings;

		public AppSettingsViewModel(
			ICityAndCountryService cityAndCountryService,
			II18NService i18NService,
			ISettingsService settingsService,
			SettingsBuilder settingsBuilder)
			: base(cityAndCountryService, i18NService)
		{
			_cityAndCountryService = cityAndCountryService;
			_settingsService = settingsService;
			_settingsBuilder = settingsBuilder;
            SettingsChangedCommand = new Command(SaveSettings);
			// Runs in the constructor so City and IsAskBeforePastePrograms exist before any
			// setting entry or the save command touches them.
			LoadSettings();
		}

        public ObservableObject<City> City { get; private set; }
        public ObservableObject<bool> IsAskBeforePastePrograms { get; private set; }

        /// <summary>
        /// This page shows no section headers and always runs in expert mode.
        /// </summary>
        public override bool IsShowHeaders
        {
            get
            {
                return false;
            }
        }

		public override bool IsExpertMode
		{
			get
			{
				return true;
			}
		}

        public override SettingEntries Settings
        {
            get
            {
				// Built once on first access and cached; AddIfNotNull skips an entry when the
				// builder returns null.
				if (_settings == null)
				{
					_settings = new SettingEntries();
					_settings.AddIfNotNull(_settingsBuilder.BuildDefaultLocationEntry(() => City,
						c => { City.SetValue(c); }));
					_settings.AddIfNotNull(_settingsBuilder.BuildAskBeforePastePrograms(() => IsAskBeforePastePrograms,
						b => { IsAskBeforePastePrograms.SetValue(b); }));
				}
				return _settings;
			}
            protected set
            {
                // ignore the caller and provide your own settings
            }
        }

		public override City DefaultLocation
		{
			get
			{
				return _settingsService.City;
			}
			protected set
			{
				_settingsService.City = value;
			}
		}

		private void LoadSettings()
		{
			City = new ObservableObject<City>(_settingsService.City);
			IsAskBeforePastePrograms = new ObservableObject<bool>(_settingsService.IsAskBeforePastePrograms);
		}

		/// <summary>
		/// Both values are written back together; nothing is persisted until the command runs.
		/// </summary>
		private void SaveSettings()
		{
			_settingsService.City = City;
			_settingsService.IsAskBeforePastePrograms = IsAskBeforePastePrograms;
		}
	}
}
