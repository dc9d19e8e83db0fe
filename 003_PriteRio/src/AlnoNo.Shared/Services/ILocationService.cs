using System.Threading;
using System.Threading.Tasks;
using AlnoNo.Components;

namespace AlnoNo.Services
{
    /// <summary>
    /// The phone's position, read by each platform in its own way.
    /// </summary>
    public interface ILocationService
    {
        /// <summary>
        /// Returns the current position of the phone, or null if it is not known.
        /// </summary>
        Task<GeoCoordinate> GetCurrentLocationAsync(CancellationToken cancellationToken);
    }
}
