using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AlnoNo.Components;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Xml.Models;

namespace AlnoNo.Services
{
    /// <summary>
    /// The known countries and cities, the user's own cities and the search for places
    /// </summary>
    public interface ICityAndCountryService
    {
        /// <summary>
        /// The known or custom city with the id, or null if there is none.
        /// </summary>
        City GetCityById(string id);

        /// <summary>
        /// The city the location of project settings describes: the known or custom city of that name
        /// and position, else a city made of the settings' values.
        /// </summary>
        City GetCityFromSettings(SettingsModel settings);

        /// <summary>
        /// The known countries with their cities.
        /// </summary>
        List<Country> GetCountries();

        /// <summary>
        /// The cities the user added.
        /// </summary>
        List<City> GetCustomCities();

        /// <summary>
        /// Stores a city as custom city; a city without an id (or with the id of a known city) gets a new one.
        /// </summary>
        void AddCity(City city);

        /// <summary>
        /// Removes a custom city.
        /// </summary>
        void DeleteCity(City city);

        /// <summary>
        /// The place at a position (reverse geocoding), or null if none is found.
        /// </summary>
        Task<City> LocateCityAsync(GeoCoordinate location, CancellationToken cancellationToken);

        /// <summary>
        /// The places whose name matches a search text (geocoding).
        /// </summary>
        Task<IEnumerable<City>> LocateCitiesAsync(string pattern, CancellationToken cancellationToken);
    }
}
