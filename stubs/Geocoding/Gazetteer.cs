// Stand-in: the place list of the local replacement for the geocoding web API, searched by name and by position.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Geocoding
{
    /// <summary>
    /// Places with country and position, read from Places.csv (name;country code;country;latitude;longitude;other names separated by |)
    /// </summary>
    public sealed class Gazetteer
    {
        public sealed record Place(string Id, string Name, string CountryCode, string Country, double Latitude, double Longitude, string[] OtherNames);

        private readonly List<Place> _places;

        public Gazetteer(TextReader reader)
        {
            _places = new List<Place>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                    continue;
                var fields = line.Split(';');
                _places.Add(new Place("local-" + (_places.Count + 1), fields[0], fields[1], fields[2],
                    double.Parse(fields[3], CultureInfo.InvariantCulture), double.Parse(fields[4], CultureInfo.InvariantCulture),
                    fields.Length > 5 ? fields[5].Split('|') : new string[0]));
            }
        }

        public IReadOnlyList<Place> Places => _places;

        /// <summary>
        /// The places shipped with the stand-in.
        /// </summary>
        public static Gazetteer Load()
        {
            using (var stream = typeof(Gazetteer).Assembly.GetManifestResourceStream("Geocoding.Places.csv"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return new Gazetteer(reader);
            }
        }

        /// <summary>
        /// Places whose name or other name contains the first part of the address (case and accents ignored; exact
        /// names first, then names starting with it); further comma separated parts must match the country name or code.
        /// </summary>
        public IReadOnlyList<Place> Find(string address, int maxResults)
        {
            var parts = (address ?? string.Empty).Split(',').Select(Fold).Where(p => p.Length > 0).ToList();
            if (parts.Count == 0)
                return new List<Place>();
            var name = parts[0];
            return _places
                .Select(p => (Place: p, Rank: new[] { p.Name }.Concat(p.OtherNames).Select(n => Rank(Fold(n), name)).Min()))
                .Where(p => p.Rank < 3)
                .Where(p => parts.Skip(1).All(c => Fold(p.Place.Country).Contains(c, StringComparison.Ordinal) || Fold(p.Place.CountryCode) == c))
                .OrderBy(p => p.Rank)
                .ThenBy(p => Fold(p.Place.Name), StringComparer.Ordinal)
                .Take(maxResults)
                .Select(p => p.Place)
                .ToList();
        }

        /// <summary>
        /// The place nearest to a position, or null if there are no places.
        /// </summary>
        public Place FindNearest(double latitude, double longitude)
        {
            return _places.OrderBy(p => Distance(latitude, longitude, p.Latitude, p.Longitude)).FirstOrDefault();
        }

        /// <summary>
        /// Great-circle distance in km.
        /// </summary>
        public static double Distance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(latitude2 - latitude1) / 2), 2)
                    + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(Radians(longitude2 - longitude1) / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private static int Rank(string placeName, string name)
        {
            if (placeName == name)
                return 0;
            if (placeName.StartsWith(name, StringComparison.Ordinal))
                return 1;
            return placeName.Contains(name, StringComparison.Ordinal) ? 2 : 3;
        }

        private static string Fold(string text)
        {
            var builder = new StringBuilder();
            foreach (var c in text.Trim().Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(char.ToLowerInvariant(c));
            }
            return builder.ToString().Replace("ß", "ss").Replace("ł", "l");
        }
    }
}
