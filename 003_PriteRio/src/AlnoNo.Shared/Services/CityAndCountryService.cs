/*
 * Serves a city catalogue built from two sources: countries deserialized once, lazily, from an
 * embedded XML resource, and the user's custom cities stored as one XML string in the settings
 * table under a fixed key. Lookups try built-in cities before custom ones. Every custom-city read
 * deserializes the setting again, and every change rewrites the whole list. Geocoding goes over
 * HTTP to a configurable address, and each answer becomes a City in degrees and minutes, with its
 * time zone and summer time copied from the nearest built-in city within 500 km.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Logging;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Database;
using AlnoNo.Database.Entities;
using AlnoNo.Services.Google;
using Newtonsoft.Json;

namespace AlnoNo.Services
{
    /// <summary>
    /// Serves the country and city list that ships as embedded resource, keeps the user's own cities in the
    /// database and looks places up through a geocoding web API that answers in Google's format
    /// </summary>
    public class CityAndCountryService : ICityAndCountryService
    {
        /// <summary>
        /// Environment variable with the base address of the geocoding web API.
        /// </summary>
        public const string GeocodingUrlVariable = "PRITERIO_GEOCODING_URL";

        /// <summary>
        /// Environment variable with an API key for the geocoding web API, sent as key= when set.
        /// </summary>
        public const string GeocodingKeyVariable = "PRITERIO_GEOCODING_KEY";

        /// <summary>
        /// Base address of the geocoding web API when <see cref="GeocodingUrlVariable"/> is not set.
        /// </summary>
        public const string DefaultGeocodingUrl = "http://127.0.0.1:8089";

        /// <summary>
        /// If this resource is absent, the country list is empty instead of an exception being
        /// thrown.
        /// </summary>
        private const string CountriesResourceName = "AlnoNo.Resources.Countries.xml";
        /// <summary>
        /// Settings key under which the whole custom-city list is stored as serialized XML.
        /// </summary>
        private const string CustomCitiesId = "CustomCitiesId";
        /// <summary>
        /// Custom ids are this prefix plus a number, e.g. C1 or C2; see CreateCustomCityId.
        /// </summary>
        private const string CustomCityIdPrefix = "C";
        /// <summary>
        /// In kilometres, the same unit as EarthRadius. A geocoded place farther than this from
        /// every built-in city gets a time zone derived from its longitude.
        /// </summary>
        private const double NearestCityMaxDistance = 500;
        /// <summary>
        /// Mean Earth radius in kilometres, used by the haversine distance.
        /// </summary>
        private const double EarthRadius = 6371;

        /// <summary>
        /// One client is shared by all instances and reused across requests instead of being
        /// created per call.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();
        /// <summary>
        /// Built once and reused for every load and save of the custom cities.
        /// </summary>
        private static readonly XmlSerializer CitiesSerializer = new XmlSerializer(typeof(Cities));

        private readonly IDatabaseEngine _databaseEngine;
        private readonly ILogger _logger;
        /// <summary>
        /// Lazy, so the resource is parsed on first use and the same list is returned afterwards.
        /// The default Lazy mode makes that first load thread-safe.
        /// </summary>
        private readonly Lazy<List<Country>> _countries;

        public CityAndCountryService(IDatabaseEngine databaseEngine, ILogManager logManager)
        {
            _databaseEngine = databaseEngine;
            // GetLog fills in the caller file path, so the logger is named after this file.
            _logger = logManager.GetLog();
            _countries = new Lazy<List<Country>>(LoadCountries);
        }

        /// <inheritdoc />
        public City GetCityById(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            // A built-in city shadows a custom city that has the same id.
            return GetKnownCities().FirstOrDefault(c => c.Id == id) ?? LoadCustomCities().FirstOrDefault(c => c.Id == id);
        }

        /// <inheritdoc />
        public City GetCityFromSettings(SettingsModel settings)
        {
            if (settings is null)
                return null;
            // A match needs the name, ignoring case, and the position checked by IsAtPosition.
            // Built-in cities are tried before custom ones.
            var city = GetKnownCities().Concat(LoadCustomCities())
                .FirstOrDefault(c => string.Equals(c.Name, settings.LocationName, StringComparison.OrdinalIgnoreCase) && IsAtPosition(c, settings));
            // Without a match, a city is built from the settings alone. It has no id and is not
            // stored.
            return city ?? CreateCity(settings);
        }

        /// <inheritdoc />
        public List<Country> GetCountries()
        {
            return _countries.Value;
        }

        /// <inheritdoc />
        public List<City> GetCustomCities()
        {
            return LoadCustomCities();
        }

        /// <inheritdoc />
        public void AddCity(City city)
        {
            if (city is null)
                return;
            var cities = LoadCustomCities();
            // A city without an id cannot match a stored entry, so the search is skipped.
            var index = string.IsNullOrEmpty(city.Id) ? -1 : cities.FindIndex(c => c.Id == city.Id);
            if (index >= 0)
            {
                // An existing id replaces the stored entry in place and keeps the list order.
                cities[index] = city;
            }
            else
            {
                // A new city keeps its own id unless that id is empty or belongs to a built-in
                // city, which would hide it in GetCityById.
                if (string.IsNullOrEmpty(city.Id) || GetKnownCities().Any(c => c.Id == city.Id))
                {
                    // Assigned on the passed object, so the caller sees the new id.
                    city.Id = CreateCustomCityId(cities);
                }
                cities.Add(city);
            }
            SaveCustomCities(cities);
        }

        /// <inheritdoc />
        public void DeleteCity(City city)
        {
            if (city is null)
                return;
            var cities = LoadCustomCities();
            // Every entry with the id is removed, and the list is saved only if something was
            // actually removed.
            if (cities.RemoveAll(c => c.Id == city.Id) > 0)
            {
                SaveCustomCities(cities);
            }
        }

        /// <inheritdoc />
        public async Task<City> LocateCityAsync(GeoCoordinate location, CancellationToken cancellationToken)
        {
            if (location is null)
                return null;
            // Invariant culture keeps the dot as decimal separator, e.g. "48.1,11.5", whatever the
            // device language.
            var latlng = string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
            var results = await RequestAsync("latlng=" + latlng, cancellationToken).ConfigureAwait(false);
            // Only the first result is used, and an empty answer gives null. The city keeps the
            // queried position, not the result's geometry.
            var result = results.FirstOrDefault();
            return result is null ? null : CreateCity(result, location.Latitude, location.Longitude);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<City>> LocateCitiesAsync(string pattern, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(pattern))
                return new List<City>();
            // The pattern is trimmed and escaped for the query string. Results without a location
            // are dropped.
            var results = await RequestAsync("address=" + Uri.EscapeDataString(pattern.Trim()), cancellationToken).ConfigureAwait(false);
            return results
                .Where(r => r.Geometry?.Location != null)
                .Select(r => CreateCity(r, r.Geometry.Location.Lat, r.Geometry.Location.Lng))
                .ToList();
        }

        private async Task<GeoCodeResult[]> RequestAsync(string query, CancellationToken cancellationToken)
        {
            // Read on every request, so changing the variable affects the next call.
            var baseUrl = Environment.GetEnvironmentVariable(GeocodingUrlVariable);
            if (string.IsNullOrWhiteSpace(baseUrl))
                baseUrl = DefaultGeocodingUrl;
            var url = $"{baseUrl.Trim().TrimEnd('/')}/maps/api/geocode/json?{query}";
            var key = Environment.GetEnvironmentVariable(GeocodingKeyVariable);
            if (!string.IsNullOrEmpty(key))
                url += "&key=" + Uri.EscapeDataString(key);

            _logger.Debug("Geocoding request {0}", query);
            using (var response = await HttpClient.GetAsync(url, cancellationToken).ConfigureAwait(false))
            {
                // A non-success HTTP status throws to the caller; only the API's own statuses are
                // handled below.
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                var geoCode = JsonConvert.DeserializeObject<GeoCodeResponse>(json);
                // Status OK without a results array gives an empty array. ZERO_RESULTS is an
                // ordinary empty answer, while any other status, or a null response object, is
                // logged as a warning and also returns empty.
                if (geoCode?.Status == "OK")
                    return geoCode.Results ?? new GeoCodeResult[0];
                if (geoCode?.Status != "ZERO_RESULTS")
                    _logger.Warn("Geocoding request {0} answered with status {1}", query, geoCode?.Status);
                return new GeoCodeResult[0];
            }
        }

        private City CreateCity(GeoCodeResult result, double latitude, double longitude)
        {
            // The name comes from the most specific address component available; see GetPlaceName.
            var city = new City { Name = GetPlaceName(result) };
            SetPosition(city, latitude, longitude);

            // The geocoding answer carries no time zone or summer time, so both are borrowed from
            // the nearest built-in city.
            var nearest = FindNearestCity(latitude, longitude);
            if (nearest != null)
            {
                city.TimezoneHour = nearest.TimezoneHour;
                city.TimezoneMinute = nearest.TimezoneMinute;
                city.TimezoneEastWest = nearest.TimezoneEastWest;
                city.SummertimeType = nearest.SummertimeType;
                city.SummertimeFromDay = nearest.SummertimeFromDay;
                city.SummertimeFromMonth = nearest.SummertimeFromMonth;
                city.SummertimeToDay = nearest.SummertimeToDay;
                city.SummertimeToMonth = nearest.SummertimeToMonth;
            }
            else
            {
                // no known city around: nautical time zone, no summer time
                var offset = (int)Math.Round(longitude / 15.0, MidpointRounding.AwayFromZero);
                // Nautical zone, e.g. longitude -73.9: -73.9 / 15 = -4.93, rounded to -5, giving
                // hour 5 with TimezoneEastWest 1 for west. Minutes and summer time keep their
                // defaults.
                city.TimezoneHour = Math.Abs(offset);
                city.TimezoneEastWest = offset < 0 ? 1 : 0;
            }
            return city;
        }

        /// <summary>
        /// Any nonzero hemisphere flag becomes 1. Summer time None becomes a null type, and any
        /// other value is stored as its enum number minus one, e.g. 2 gives "1".
        /// </summary>
        private static City CreateCity(SettingsModel settings)
        {
            return new City
            {
                Name = settings.LocationName,
                SummertimeType = settings.SummerTimeType == SummerTimeType.None
                    ? null
                    : ((int)settings.SummerTimeType - 1).ToString(CultureInfo.InvariantCulture),
                SummertimeFromDay = settings.SummerTimeFromDay,
                SummertimeFromMonth = settings.SummerTimeFromMonth,
                SummertimeToDay = settings.SummerTimeToDay,
                SummertimeToMonth = settings.SummerTimeToMonth,
                Width = settings.Width,
                WidthMinute = settings.WidthMinute,
                NorthSouth = settings.NorthSouth == 0 ? 0 : 1,
                Length = settings.Length,
                LengthMinute = settings.LengthMinute,
                EastWest = settings.EastWest == 0 ? 0 : 1,
                TimezoneHour = settings.TimezoneHour,
                TimezoneMinute = settings.TimezoneMinute,
                TimezoneEastWest = settings.TimezoneEastWest == 0 ? 0 : 1
            };
        }

        /// <summary>
        /// Compares degrees and hemisphere flags, treating any nonzero flag alike. Minutes are
        /// compared only when expert mode is active.
        /// </summary>
        private static bool IsAtPosition(City city, SettingsModel settings)
        {
            // without expert mode the settings keep whole degrees only
            return city.Width == settings.Width
                   && city.Length == settings.Length
                   && (city.NorthSouth != 0) == (settings.NorthSouth != 0)
                   && (city.EastWest != 0) == (settings.EastWest != 0)
                   && (settings.ExpertModeActive == 0
                       || (city.WidthMinute == settings.WidthMinute && city.LengthMinute == settings.LengthMinute));
        }

        private static string GetPlaceName(GeoCodeResult result)
        {
            var components = result.AddressComponents ?? new GeoCodeAddressComponent[0];
            // Ordered from most to least specific, and the first component with a non-empty long
            // name wins. If none matches, the formatted address is used, which may itself be null.
            foreach (var type in new[] { "locality", "postal_town", "administrative_area_level_3", "administrative_area_level_2", "administrative_area_level_1", "country" })
            {
                var component = components.FirstOrDefault(c => c.Types != null && c.Types.Contains(type));
                if (!string.IsNullOrEmpty(component?.LongName))
                    return component.LongName;
            }
            return result.FormattedAddress;
        }

        private static void SetPosition(City city, double latitude, double longitude)
        {
            // Flag 1 marks south or west, and degrees and minutes are stored unsigned.
            city.NorthSouth = latitude < 0 ? 1 : 0;
            city.EastWest = longitude < 0 ? 1 : 0;
            city.Width = ToDegrees(latitude, out var widthMinute);
            city.WidthMinute = widthMinute;
            city.Length = ToDegrees(longitude, out var lengthMinute);
            city.LengthMinute = lengthMinute;
        }

        private static int ToDegrees(double value, out int minutes)
        {
            // Rounding to whole minutes first carries a full 60 into the degree: 48.9999 gives
            // 2940 minutes, i.e. 49 degrees 0 minutes rather than 48 degrees 60 minutes.
            var totalMinutes = (int)Math.Round(Math.Abs(value) * 60);
            minutes = totalMinutes % 60;
            return totalMinutes / 60;
        }

        private City FindNearestCity(double latitude, double longitude)
        {
            City nearest = null;
            // Starting at the cap admits only cities within 500 km. Because of <=, the later city
            // wins a tie.
            var nearestDistance = NearestCityMaxDistance;
            foreach (var city in GetKnownCities())
            {
                var distance = GetDistance(latitude, longitude, city.Latitude, city.Longitude);
                if (distance <= nearestDistance)
                {
                    nearest = city;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }

        private static double GetDistance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            // Haversine great-circle distance in kilometres. Math.Min keeps Asin's argument from
            // exceeding 1 through rounding.
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLatitude = Radians(latitude2 - latitude1);
            var dLongitude = Radians(longitude2 - longitude1);
            var a = Math.Pow(Math.Sin(dLatitude / 2), 2)
                    + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(dLongitude / 2), 2);
            return 2 * EarthRadius * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private IEnumerable<City> GetKnownCities()
        {
            // A country without a city list contributes nothing instead of throwing.
            return GetCountries().SelectMany(c => c.Cities?.CityList ?? Enumerable.Empty<City>());
        }

        private List<Country> LoadCountries()
        {
            using (var stream = typeof(CityAndCountryService).Assembly.GetManifestResourceStream(CountriesResourceName))
            {
                if (stream is null)
                {
                    _logger.Error("City list {0} not found", CountriesResourceName);
                    return new List<Country>();
                }
                // The root element is named Countries, and its items deserialize as Country.
                var serializer = new XmlSerializer(typeof(List<Country>), new XmlRootAttribute("Countries"));
                return (List<Country>)serializer.Deserialize(stream);
            }
        }

        private List<City> LoadCustomCities()
        {
            // A missing or empty setting means there are no custom cities yet.
            var value = _databaseEngine.Settings.Get(CustomCitiesId)?.Value;
            if (string.IsNullOrEmpty(value))
                return new List<City>();
            try
            {
                using (var reader = new StringReader(value))
                {
                    // XmlSerializer reports malformed XML as InvalidOperationException, caught
                    // below, so a corrupt setting yields an empty list. The next add then
                    // overwrites it.
                    return ((Cities)CitiesSerializer.Deserialize(reader)).CityList;
                }
            }
            catch (InvalidOperationException e)
            {
                _logger.Error("Custom cities unreadable: {0}", e.Message);
                return new List<City>();
            }
        }

        private void SaveCustomCities(List<City> cities)
        {
            using (var writer = new StringWriter())
            {
                // The whole list is rewritten as one XML string, and InsertOrReplace replaces the
                // previous setting.
                CitiesSerializer.Serialize(writer, new Cities { CityList = cities });
                _databaseEngine.Settings.Save(new SettingEntity { Id = CustomCitiesId, Value = writer.ToString() });
            }
        }

        private static string CreateCustomCityId(List<City> cities)
        {
            // The next id is the highest numeric suffix among C-prefixed ids plus one: C1, C7 and
            // X3 give C8. A suffix such as "Cx" counts as 0, and no custom ids give C1.
            // NumberStyles.None rejects signs and spaces.
            var last = cities
                .Select(c => c.Id ?? string.Empty)
                .Where(id => id.StartsWith(CustomCityIdPrefix, StringComparison.Ordinal))
                .Select(id => int.TryParse(id.Substring(CustomCityIdPrefix.Length), NumberStyles.None, CultureInfo.InvariantCulture, out var n) ? n : 0)
                .DefaultIfEmpty(0)
                .Max();
            return CustomCityIdPrefix + (last + 1).ToString(CultureInfo.InvariantCulture);
        }
    }
}
