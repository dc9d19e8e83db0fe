/*
 * Asynchronously checks, and separately requests, the file system permission; each task completes
 * with a bool.
 */
using System.Threading.Tasks;

namespace AlnoNo.Services
{
    public interface IFileSystemPermissions
    {
        Task<bool> CheckPermissionStatusAsync();

        Task<bool> RequestPermissionAsync();
    }
}
