/*
 * Checks and requests the when-in-use location permission through the permissions plugin, and
 * turns each plugin status into a bool that is true only for Granted.
 */
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace AlnoNo.Droid.Services
{
  public class LocationPermission : ILocationPermission
  {
    private readonly IPermissions _permissions;

    public LocationPermission(IPermissions permissions)
    {
      this._permissions = permissions;
    }

    public async Task<bool> CheckPermissionStatusAsync()
    {
      var status = await this._permissions.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
      // Every status other than Granted, including undetermined ones, maps to false, so callers
      // then fall back to RequestPermissionAsync.
      return status == PermissionStatus.Granted;
    }

    public async Task<bool> RequestPermissionAsync()
    {
      var showRationale = await this._permissions.ShouldShowRequestPermissionRationaleAsync(Permission.LocationWhenInUse);
      var status = await this._permissions.RequestPermissionAsync<LocationWhenInUsePermission>();
      return status == PermissionStatus.Granted;
    }
  }
}
