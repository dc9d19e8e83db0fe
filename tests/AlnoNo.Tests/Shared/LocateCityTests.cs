/*
 * Runs CityAndCountryService against a local GeocodingServer and checks lookup by name, lookup by
 * coordinate and a name with no match.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlnoNo.Components;
using AlnoNo.Services;
using Geocoding;
using Xunit;

namespace AlnoNo.Tests.Shared
{
    [Collection("Clocks")]
    public class LocateCityTests
    {
        [Fact]
        public async Task CitiesAreFoundByNameAndPositionThroughTheGeocodingApi()
        {
            // Port 0 lets the system choose a free port; the actual address is read from Url.
            using var server = new GeocodingServer("http://127.0.0.1:0");
            server.Start();
            // The environment variable is process-wide, so this test belongs to the "Clocks"
            // collection, which xUnit runs serially.
            Environment.SetEnvironmentVariable(CityAndCountryService.GeocodingUrlVariable, server.Url);
            using var provider = new TestObjectProvider();
            var cities = provider.CityAndCountryService.Value;

            var found = (await cities.LocateCitiesAsync("Munich", CancellationToken.None)).First();
            var here = await cities.LocateCityAsync(new GeoCoordinate(-33.9, 151.2), CancellationToken.None);

            Assert.Equal(("Munich", 48, 11, 1, "0"), (found.Name, found.Width, found.Length, found.TimezoneHour, found.SummertimeType));
            Assert.Equal(("Sydney", 1, 10), (here.Name, here.NorthSouth, here.TimezoneHour));
            Assert.Empty(await cities.LocateCitiesAsync("Xyzzy", CancellationToken.None));
        }
    }
}
