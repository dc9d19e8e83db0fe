/*
 * Checks and requests the permission needed for BLE; each call completes asynchronously with a
 * boolean answer.
 */
using System.Threading.Tasks;

namespace AlnoNo.Core.Ble
{
    public interface IBlePermissions
    {
        Task<bool> CheckPermissionStatusAsync();

        Task<bool> RequestPermissionAsync();
    }
}
