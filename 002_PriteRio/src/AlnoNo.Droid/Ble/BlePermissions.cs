/*
 * Checks and requests Android's location-when-in-use permission through Plugin.Permissions, and
 * reduces each resulting status to whether it is Granted.
 */
using AlnoNo.Core.Ble;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;

namespace AlnoNo.Droid.Ble
{
    public class BlePermissions : IBlePermissions
    {
        private readonly IPermissions _permissions;


        public BlePermissions(IPermissions permissions)
        {
            _permissions = permissions;
        }


        public async Task<bool> CheckPermissionStatusAsync()
        {
            // Any status other than Granted, such as Denied or Unknown, yields false.
            return await _permissions.CheckPermissionStatusAsync<LocationWhenInUsePermission>()
                == PermissionStatus.Granted;
        }


        public async Task<bool> RequestPermissionAsync()
        {
            var explain = await _permissions.ShouldShowRequestPermissionRationaleAsync(Permission.LocationWhenInUse);
            
            // Resolves once the request finishes; only a Granted result yields true.
            return await _permissions.RequestPermissionAsync<LocationWhenInUsePermission>()
                == PermissionStatus.Granted;
        }
    }
}
