// Stand-in for the Android API (not drawn): Plugin.CurrentActivity, Plugin.Permissions and the part of
// Xamarin.Essentials the app calls. Permission answers follow PRITERIO_PERMISSIONS (see HostSettings):
// grant, deny, or ask (an AlertDialog "Allow" / "Deny" the host answers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.StandIn;

namespace Android.StandIn
{
    /// <summary>The user's answers to permission requests (shared by Plugin.Permissions and Xamarin.Essentials).</summary>
    internal static class PermissionGate
    {
        /// <summary>
        /// Imitates Plugin.CurrentActivity, Plugin.Permissions and a slice of Xamarin.Essentials,
        /// with both permission APIs deciding through PermissionGate: HostSettings.Permissions
        /// grants or denies everything, or in Ask mode an AlertDialog posted to the main looper
        /// gives one answer for a whole request, and only grants are remembered in _granted.
        /// </summary>
        private static readonly HashSet<string> _granted = new HashSet<string>();

        public static bool IsGranted(string permission)
        {
            switch (HostSettings.Permissions)
            {
                case PermissionAnswer.Grant:
                    return true;
                case PermissionAnswer.Deny:
                    return false;
                default:
                    lock (_granted)
                    {
                        return _granted.Contains(permission);
                    }
            }
        }

        public static Task<bool> RequestAsync(params string[] permissions)
        {
            if (permissions.All(IsGranted))
            {
                return Task.FromResult(true);
            }

            if (HostSettings.Permissions != PermissionAnswer.Ask)
            {
                return Task.FromResult(false);
            }

            // In place of the system prompt, one dialog answers all permissions of the request
            // together, dismissing it without a button counts as denial, and it shows only once
            // the host pumps the main looper.
            var tcs = new TaskCompletionSource<bool>();
            Looper.MainLooper.Post(() =>
            {
                var context = (Context)HostRuntime.CurrentActivity ?? Application.Context;
                var names = string.Join(", ", permissions.Select(p => p.Substring(p.LastIndexOf('.') + 1)));
                var dialog = new AlertDialog.Builder(context)
                    .SetTitle("Permission")
                    .SetMessage($"Allow the app to use {names}?")
                    .SetPositiveButton("Allow", (s, e) =>
                    {
                        lock (_granted)
                        {
                            _granted.UnionWith(permissions);
                        }

                        tcs.TrySetResult(true);
                    })
                    .SetNegativeButton("Deny", (s, e) => tcs.TrySetResult(false))
                    .Create();
                dialog.DismissEvent += (s, e) => tcs.TrySetResult(false);
                dialog.Show();
            });
            return tcs.Task;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        Context AppContext { get; }

        void Init(Application application);

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            private Activity _activity;

            /// <summary>The activity set last (while it is alive), else the top of the activity stack.</summary>
            public Activity Activity
            {
                get => _activity != null && !_activity.IsDestroyed ? _activity : HostRuntime.CurrentActivity;
                set => _activity = value;
            }

            public Context AppContext => Application.Context;

            /// <summary>
            /// Empty here, while the real plugin registers lifecycle callbacks to track the current
            /// activity; this stub falls back to the host's top activity.
            /// </summary>
            public void Init(Application application)
            {
            }

            public void Init(Activity activity, Bundle bundle) => _activity = activity;
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Calendar,
        Camera,
        Contacts,
        Location,
        LocationAlways,
        LocationWhenInUse,
        Microphone,
        Phone,
        Sensors,
        Sms,
        Storage,
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown,
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>()
            where T : Plugin.Permissions.BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<T>()
            where T : Plugin.Permissions.BasePermission, new();

        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public abstract class BasePermission
    {
        protected BasePermission(Permission permission, params string[] androidPermissions)
        {
            Permission = permission;
            AndroidPermissions = androidPermissions;
        }

        public Permission Permission { get; }

        internal string[] AndroidPermissions { get; }
    }

    public class LocationWhenInUsePermission : BasePermission
    {
        public LocationWhenInUsePermission()
            : base(Permission.LocationWhenInUse, Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation)
        {
        }
    }

    public class StoragePermission : BasePermission
    {
        public StoragePermission()
            : base(Permission.Storage, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage)
        {
        }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>()
            where T : BasePermission, new()
        {
            return Task.FromResult(new T().AndroidPermissions.All(PermissionGate.IsGranted) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public async Task<PermissionStatus> RequestPermissionAsync<T>()
            where T : BasePermission, new()
        {
            return await PermissionGate.RequestAsync(new T().AndroidPermissions) ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        /// <summary>
        /// Always false here, where the real plugin asks Android.
        /// </summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted,
    }

    public class PermissionResult
    {
        public PermissionResult(string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            Permissions = permissions;
            GrantResults = grantResults;
        }

        public string[] Permissions { get; }

        public Android.Content.PM.Permission[] GrantResults { get; }
    }

    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        public abstract class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => Array.Empty<(string, bool)>();

            /// <summary>
            /// Ignores isRuntime and checks no manifest, where Xamarin.Essentials checks runtime
            /// entries only and throws for undeclared permissions.
            /// </summary>
            public override Task<PermissionStatus> CheckStatusAsync()
            {
                return Task.FromResult(RequiredPermissions.All(p => DoCheck(p.androidPermission) == PermissionStatus.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            public override async Task<PermissionStatus> RequestAsync()
            {
                var result = await DoRequest(RequiredPermissions.Select(p => p.androidPermission).ToArray());
                return result.GrantResults.All(g => g == Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }

            protected virtual PermissionStatus DoCheck(string androidPermission)
            {
                return PermissionGate.IsGranted(androidPermission) ? PermissionStatus.Granted : PermissionStatus.Denied;
            }

            protected virtual async Task<PermissionResult> DoRequest(string[] permissions)
            {
                var granted = await PermissionGate.RequestAsync(permissions);
                var state = granted ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;
                return new PermissionResult(permissions, permissions.Select(_ => state).ToArray());
            }
        }
    }
}
