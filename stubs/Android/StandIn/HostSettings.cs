// Stand-in for the Android API (not drawn): the settings that play the device and the user.
//
// Environment variables read here (each is read once, at first use):
//   PRITERIO_PERMISSIONS  How the user answers permission requests (Plugin.Permissions, Xamarin.Essentials
//                         permissions, ContextCompat-style checks):
//                           grant (default)  every permission is granted, as a user would grant it;
//                           deny             every check and request answers Denied;
//                           ask              each request opens an AlertDialog (Allow / Deny) the host answers;
//                                            granted permissions are remembered for the run.
//   PRITERIO_LOCATION     The device's current location for LocationManager, "latitude,longitude" in degrees
//                         with a dot as decimal separator (default "52.52,13.405", Berlin);
//                         "none" means no location provider is available.
//   PRITERIO_SDK          The API level Build.VERSION.SdkInt reports (default 31 = Android 12, "S").
// The app's data folder is the user's Personal folder ($HOME), as Xamarin's Personal folder is the app's files dir.
using System;
using System.Globalization;
using Android.OS;

namespace Android.StandIn
{
    public enum PermissionAnswer
    {
        Grant,
        Deny,
        Ask,
    }

    public static class HostSettings
    {
        private static PermissionAnswer? _permissionsOverride;
        private static (double, double)? _locationOverride;
        private static bool _locationSet;

        private static readonly Lazy<PermissionAnswer> _permissions = new Lazy<PermissionAnswer>(() =>
        {
            var value = System.Environment.GetEnvironmentVariable("PRITERIO_PERMISSIONS")?.Trim().ToLowerInvariant();
            return value == "deny" ? PermissionAnswer.Deny : value == "ask" ? PermissionAnswer.Ask : PermissionAnswer.Grant;
        });

        private static readonly Lazy<(double Latitude, double Longitude)?> _location = new Lazy<(double, double)?>(() =>
        {
            var value = System.Environment.GetEnvironmentVariable("PRITERIO_LOCATION")?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                return (52.52, 13.405);
            }

            var parts = value.Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                return (latitude, longitude);
            }

            return null;
        });

        private static readonly Lazy<BuildVersionCodes> _sdk = new Lazy<BuildVersionCodes>(() =>
            int.TryParse(System.Environment.GetEnvironmentVariable("PRITERIO_SDK"), out var level) ? (BuildVersionCodes)level : BuildVersionCodes.S);

        /// <summary>PRITERIO_PERMISSIONS; the host may also set it in code before the app asks.</summary>
        public static PermissionAnswer Permissions
        {
            get => _permissionsOverride ?? _permissions.Value;
            set => _permissionsOverride = value;
        }

        /// <summary>PRITERIO_LOCATION; null when no location is available.</summary>
        public static (double Latitude, double Longitude)? Location
        {
            get => _locationSet ? _locationOverride : _location.Value;
            set
            {
                _locationOverride = value;
                _locationSet = true;
            }
        }

        /// <summary>PRITERIO_SDK.</summary>
        public static BuildVersionCodes SdkInt => _sdk.Value;

        /// <summary>The app's files folder: the Personal folder ($HOME).</summary>
        public static string DataFolder => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
    }
}
