/*
 * Checks and requests Android's storage permission through Plugin.Permissions, turning the
 * returned status into a bool that is true only for Granted.
 */
using AlnoNo.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;

namespace AlnoNo.Droid.Services
{
    public class FileSystemPermissions : IFileSystemPermissions
    {
        private readonly IPermissions _permissions;
        

        public FileSystemPermissions(IPermissions permissions)
        {
            _permissions = permissions;
        }


        public async Task<bool> CheckPermissionStatusAsync()
        {
            // Denied, Unknown or any other non-Granted status gives false.
            return await _permissions.CheckPermissionStatusAsync<StoragePermission>()
                == PermissionStatus.Granted;
        }


        public async Task<bool> RequestPermissionAsync()
        {
            var explain = await _permissions.ShouldShowRequestPermissionRationaleAsync(Permission.Storage);

            // Waits for the request to finish; the result is true only when storage access ends up
            // Granted.
            return await _permissions.RequestPermissionAsync<StoragePermission>()
                == PermissionStatus.Granted;
        }
    }
}
