namespace AlnoNo.Components
{
    /// <summary>
    /// A geographic position in degrees
    /// </summary>
    public class GeoCoordinate
    {
        public GeoCoordinate()
        {
        }

        /// <summary>
        /// Values are stored as given, with no range check; the parameterless constructor leaves
        /// both at zero.
        /// </summary>
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Latitude in degrees, south negative.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude in degrees, west negative.
        /// </summary>
        public double Longitude { get; set; }
    }
}
