// Stand-in: local replacement for the geocoding web API. Answers GET /maps/api/geocode/json?address=... (forward)
// and ?latlng=lat,lng (reverse, nearest place) from its gazetteer, in the response format of Google's Geocoding API.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace Geocoding
{
    /// <summary>
    /// HTTP server for the geocoding requests; runs in the console program or inside a test
    /// </summary>
    public sealed class GeocodingServer : IDisposable
    {
        /// <summary>
        /// Environment variable with the address to listen on; the app reads the same variable.
        /// </summary>
        public const string UrlVariable = "PRITERIO_GEOCODING_URL";

        public const string DefaultUrl = "http://127.0.0.1:8089";

        private const string Path = "/maps/api/geocode/json";
        private const int MaxResults = 10;

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener _listener = new HttpListener();
        private readonly Gazetteer _gazetteer;

        /// <param name="url">http://host:port to listen on; port 0 picks a free port</param>
        /// <param name="gazetteer">the places; the shipped ones if null</param>
        public GeocodingServer(string url = null, Gazetteer gazetteer = null)
        {
            var uri = new Uri(string.IsNullOrWhiteSpace(url) ? UrlFromEnvironment() : url);
            var port = uri.Port != 0 ? uri.Port : FindFreePort();
            Url = $"{uri.Scheme}://{uri.Host}:{port}";
            _gazetteer = gazetteer ?? Gazetteer.Load();
        }

        /// <summary>
        /// The address the server listens on, e.g. http://127.0.0.1:8089.
        /// </summary>
        public string Url { get; }

        public static string UrlFromEnvironment()
        {
            var url = Environment.GetEnvironmentVariable(UrlVariable);
            return string.IsNullOrWhiteSpace(url) ? DefaultUrl : url.Trim();
        }

        public void Start()
        {
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// Answers one request: HTTP status code and JSON body.
        /// </summary>
        public (int StatusCode, string Json) Answer(string path, string query)
        {
            if (!string.Equals(path, Path, StringComparison.OrdinalIgnoreCase))
                return (404, JsonSerializer.Serialize(new { error_message = "Not found", results = new object[0], status = "NOT_FOUND" }, JsonOptions));

            // No key parameter is read, so requests without an API key are answered, whereas
            // Google's Geocoding API denies such requests with status REQUEST_DENIED.
            var parameters = HttpUtility.ParseQueryString(query ?? string.Empty);
            var address = parameters["address"];
            var latlng = parameters["latlng"];
            Gazetteer.Place[] places;
            if (!string.IsNullOrWhiteSpace(address))
            {
                places = _gazetteer.Find(address, MaxResults).ToArray();
            }
            else if (TryParseLatLng(latlng, out var latitude, out var longitude))
            {
                var nearest = _gazetteer.FindNearest(latitude, longitude);
                // Reverse lookup gives at most one place, the nearest, whereas Google's API
                // answers a latlng with several results, from the most specific address up to the
                // country.
                places = nearest is null ? new Gazetteer.Place[0] : new[] { nearest };
            }
            else
            {
                return (200, JsonSerializer.Serialize(new { error_message = "Invalid request. Give 'address' or 'latlng' as latitude,longitude in degrees.", results = new object[0], status = "INVALID_REQUEST" }, JsonOptions));
            }

            return (200, JsonSerializer.Serialize(new
            {
                results = places.Select(ToResult).ToArray(),
                status = places.Length > 0 ? "OK" : "ZERO_RESULTS"
            }, JsonOptions));
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Respond(context));
            }
        }

        private void Respond(HttpListenerContext context)
        {
            try
            {
                var (statusCode, json) = Answer(context.Request.Url.AbsolutePath, context.Request.Url.Query);
                var body = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = statusCode;
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Geocoding stand-in: {e.Message}");
                context.Response.Abort();
            }
        }

        private static object ToResult(Gazetteer.Place place)
        {
            var types = new[] { "locality", "political" };
            // Each result is a locality with only a name and a country component, a fixed viewport
            // of 0.1 degrees around the point and location type APPROXIMATE, whereas Google
            // returns the place's own components and bounds.
            return new
            {
                address_components = new[]
                {
                    new { long_name = place.Name, short_name = place.Name, types },
                    new { long_name = place.Country, short_name = place.CountryCode, types = new[] { "country", "political" } }
                },
                formatted_address = $"{place.Name}, {place.Country}",
                geometry = new
                {
                    location = new { lat = place.Latitude, lng = place.Longitude },
                    location_type = "APPROXIMATE",
                    viewport = new
                    {
                        northeast = new { lat = Math.Round(place.Latitude + 0.1, 4), lng = Math.Round(place.Longitude + 0.1, 4) },
                        southwest = new { lat = Math.Round(place.Latitude - 0.1, 4), lng = Math.Round(place.Longitude - 0.1, 4) }
                    }
                },
                place_id = place.Id,
                types
            };
        }

        private static bool TryParseLatLng(string value, out double latitude, out double longitude)
        {
            latitude = longitude = 0;
            var parts = (value ?? string.Empty).Split(',');
            return parts.Length == 2
                   && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                   && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude)
                   && Math.Abs(latitude) <= 90 && Math.Abs(longitude) <= 180;
        }

        private static int FindFreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
