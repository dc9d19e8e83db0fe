/*
 * Plain data classes that Json.NET fills from a geocoding reply. GeoCodeResponse is the root and
 * holds a status string, an optional plus code and an array of GeoCodeResult. Each result carries
 * its address parts, a GeoCodeGeometry with a GeoCodeLocation point and GeoCodeBounds boxes, and
 * its own plus code. Every JsonProperty maps a snake_case JSON key onto a PascalCase property, so
 * a property can be renamed freely but changing a key string breaks binding for that field.
 */
using Newtonsoft.Json;

namespace AlnoNo.Services.Google
{
    public class GeoCodeAddressComponent
    {
        /// <summary>
        /// JsonConstructor makes Json.NET build the object through this empty constructor and then
        /// set each mapped property; the same pattern repeats on every class below.
        /// </summary>
        [JsonConstructor]
        public GeoCodeAddressComponent()
        {
        }

        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }

    public class GeoCodeBounds
    {
        [JsonConstructor]
        public GeoCodeBounds()
        {
        }

        [JsonProperty("northeast")]
        public GeoCodeLocation Northeast { get; set; }

        [JsonProperty("southwest")]
        public GeoCodeLocation Southwest { get; set; }
    }

    public class GeoCodeGeometry
    {
        [JsonConstructor]
        public GeoCodeGeometry()
        {
        }

        [JsonProperty("location")]
        public GeoCodeLocation Location { get; set; }

        [JsonProperty("location_type")]
        public string LocationType { get; set; }

        [JsonProperty("viewport")]
        public GeoCodeBounds Viewport { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore a null "bounds" value is skipped, so Bounds stays null
        /// when the key is null or absent, and a null Bounds is left out when serializing.
        /// </summary>
        [JsonProperty("bounds", NullValueHandling = NullValueHandling.Ignore)]
        public GeoCodeBounds Bounds { get; set; }
    }

    public class GeoCodeLocation
    {
        [JsonConstructor]
        public GeoCodeLocation()
        {
        }

        /// <summary>
        /// Lat and Lng are doubles, so a missing key leaves them at 0 rather than null.
        /// </summary>
        [JsonProperty("lat")]
        public double Lat { get; set; }

        [JsonProperty("lng")]
        public double Lng { get; set; }
    }

    public class GeoCodePlusCode
    {
        [JsonConstructor]
        public GeoCodePlusCode()
        {
        }

        [JsonProperty("compound_code")]
        public string CompoundCode { get; set; }

        [JsonProperty("global_code")]
        public string GlobalCode { get; set; }
    }

    public class GeoCodeResponse
    {
        [JsonConstructor]
        public GeoCodeResponse()
        {
        }

        [JsonProperty("plus_code")]
        public GeoCodePlusCode PlusCode { get; set; }

        [JsonProperty("results")]
        public GeoCodeResult[] Results { get; set; }

        /// <summary>
        /// Status is kept as raw text; nothing in these classes checks it.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class GeoCodeResult
    {
        [JsonConstructor]
        public GeoCodeResult()
        {
        }

        [JsonProperty("address_components")]
        public GeoCodeAddressComponent[] AddressComponents { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("geometry")]
        public GeoCodeGeometry Geometry { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("plus_code", NullValueHandling = NullValueHandling.Ignore)]
        public GeoCodePlusCode PlusCode { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }
    }
}
