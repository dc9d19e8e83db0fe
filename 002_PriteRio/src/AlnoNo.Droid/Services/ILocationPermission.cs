/*
 * Asynchronous contract for checking and requesting location permission, each returning a bool.
 */
using System.Threading.Tasks;

namespace AlnoNo.Droid.Services
{
    public interface ILocationPermission
    {
        Task<bool> CheckPermissionStatusAsync();
        Task<bool> RequestPermissionAsync();
    }
}
