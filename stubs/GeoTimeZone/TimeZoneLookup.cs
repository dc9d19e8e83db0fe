// Stand-in for the GeoTimeZone package (not served by any registry here): no time-zone boundary data
// ships with it, so a position is mapped to its nautical time zone (15 degrees of longitude per hour).
using System;
using System.Collections.ObjectModel;

namespace GeoTimeZone
{
    public static class TimeZoneLookup
    {
        public static TimeZoneResult GetTimeZone(double latitude, double longitude)
        {
            if (latitude < -90 || latitude > 90 || longitude < -180 || longitude > 180)
                throw new ArgumentOutOfRangeException(nameof(longitude));

            var offset = (int)Math.Round(longitude / 15.0);
            // IANA's Etc zones carry the inverted sign: Etc/GMT-1 is UTC+1.
            var id = offset == 0 ? "Etc/UTC" : $"Etc/GMT{(offset > 0 ? "-" : "+")}{Math.Abs(offset)}";
            return new TimeZoneResult(id, new ReadOnlyCollection<string>(new string[0]));
        }
    }

    public class TimeZoneResult
    {
        public TimeZoneResult(string result, ReadOnlyCollection<string> alternativeResults)
        {
            Result = result;
            AlternativeResults = alternativeResults;
        }

        public string Result { get; }

        public ReadOnlyCollection<string> AlternativeResults { get; }
    }
}
