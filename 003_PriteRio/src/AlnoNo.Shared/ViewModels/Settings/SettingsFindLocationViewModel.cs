/*
 * Drives a city-lookup screen. The user can locate the device and resolve its nearest city, or
 * search cities by text. Each service call gets a ten-second cancellation timeout. While a lookup
 * runs, both find commands report they cannot execute, and the finally blocks lift this on success
 * or failure. An accepted selection is stored through the city service, and the screen identified
 * by NavigationUid is then closed.
 */
using System;
using System.Linq;
using System.Threading;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Logging;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Settings
{
    public class SettingsFindLocationViewModel : ViewModelBase
    {
        private readonly ILocationService _locationService;
        private readonly ICityAndCountryService _cityAndCountryService;
        private readonly INavigationService _navigationService;
        private readonly ILogger _logger;
        /// <summary>
        /// Set while a lookup is in progress and read by the CanExecute checks of both find
        /// commands.
        /// </summary>
        private bool _isUpdatingLocation;

        public ObservableObject<bool> DisplaySearchResults { get; } = new ObservableObject<bool>(false);

        public ObservableObject<City> CityAccepted { get; } = new ObservableObject<City>(null);
        
        public ObservableObject<City> CitySelected { get; } = new ObservableObject<City>(null);
        
        public ObservableRangeCollection<City> CityResults { get; } = new ObservableRangeCollection<City>();

        public ObservableObject<GeoCoordinate> CurrentLocation { get; } = new ObservableObject<GeoCoordinate>(null);
        
        /// <summary>
        /// Builds the commands. The public constructor chains here through this(), so the commands
        /// exist before the services are assigned.
        /// </summary>
        private SettingsFindLocationViewModel()
        {
            FindCurrentLocationCommand = new Command(OnFindCurrentLocation, () => !_isUpdatingLocation);
            FindLocationCommand = new Command<string>(OnFindLocation, (x) => !_isUpdatingLocation);
            // Accept is enabled only with a selected city while search results are not displayed.
            // It is re-evaluated in UpdateSelectedCity.
            AcceptCommand = new Command(OnAccept, () => CitySelected.Value != null && !DisplaySearchResults);
        }

        public SettingsFindLocationViewModel(ILocationService locationService, ICityAndCountryService cityAndCountryService, INavigationService navigationService, ILogManager logManager) : this()
        {
            _locationService = locationService;
            _cityAndCountryService = cityAndCountryService;
            _navigationService = navigationService;
            _logger = logManager.GetLog();
        }

        public Command FindCurrentLocationCommand { get; }
        
        public Command<string> FindLocationCommand { get; }
        
        public Command AcceptCommand { get; }
        
        public Guid NavigationUid { get; set; }

        private void OnAccept()
        {
            // Copies the current selection into CityAccepted, which is then added to the service
            // before the screen closes.
            CityAccepted.SetValue(CitySelected, null);
            _cityAndCountryService.AddCity(CityAccepted);
            _navigationService.Close(this.NavigationUid, CloseBehaviour.Include);
        }

        private CancellationToken CreateTimeoutCancellationToken()
        {
            // A new source per call gives each awaited service call its own full 10000 ms window
            // instead of a shared one.
            var source = new CancellationTokenSource();
            source.CancelAfter(10000);
            return source.Token;
        }

        /// <summary>
        /// This is async void, so each exception is caught and logged here instead of escaping to
        /// the caller.
        /// </summary>
        private async void OnFindCurrentLocation()
        {
            OnUpdatingLocation(true);
            try
            {
                var location = await _locationService.GetCurrentLocationAsync(CreateTimeoutCancellationToken());
                if (location != null)
                {
                    // The raw coordinate is published even if no city is later found for it.
                    CurrentLocation.SetValue(location, true);
                
                    var city = await _cityAndCountryService.LocateCityAsync(location, CreateTimeoutCancellationToken());
                    if (city != null)
                    {
                        // Flags the resolved city as the device's position before it becomes the
                        // selection.
                        city.IsCurrentLocation = true;
                        UpdateSelectedCity(city);
                    }
                    else
                    {
                        // With no city found, the selection is cleared, which also disables
                        // Accept.
                        UpdateSelectedCity(null);
                    }
                }
                else
                {
                    // A null location clears the selection the same way.
                    UpdateSelectedCity(null);
                }
            }
            catch (Exception ex)
            {
                this._logger.Error("Error during FindCurrentLocation: {0}", ex);
            }
            finally
            {
                OnUpdatingLocation(false);
            }
        }

        private async void OnFindLocation(string pattern)
        {
            OnUpdatingLocation(true);
            try
            {
                var cities = await _cityAndCountryService.LocateCitiesAsync(pattern, CreateTimeoutCancellationToken());
                // A null result becomes an empty sequence, so earlier results are cleared instead
                // of left on screen.
                CityResults.ReplaceRange(cities ?? Enumerable.Empty<City>());
            }
            catch (Exception ex)
            {
                this._logger.Error("Error during FindLocation: {0}", ex);
            }
            finally
            {
                OnUpdatingLocation(false);
            }
        }

        /// <summary>
        /// Stores the flag first, then asks both find commands to re-query CanExecute so bound
        /// controls enable or disable.
        /// </summary>
        private void OnUpdatingLocation(bool isUpdatingLocation)
        {
            _isUpdatingLocation = isUpdatingLocation;
            FindLocationCommand.ChangeCanExecute();
            FindCurrentLocationCommand.ChangeCanExecute();
        }
        
        /// <summary>
        /// Public so the view can set the selection from search results. Accept's state is
        /// refreshed after every change.
        /// </summary>
        public void UpdateSelectedCity(City city)
        {
            CitySelected.SetValue(city, true);
            AcceptCommand.ChangeCanExecute();
        }
    }
}
