/*
 * Provides a Xamarin.Essentials permission covering location plus Bluetooth access, with a
 * different Bluetooth pair on each side of Android 12 (API level S): Bluetooth and BluetoothAdmin
 * before it, BluetoothScan and BluetoothConnect from it on. CheckStatusAsync tests the permissions
 * one at a time and turns the first missing one into a status. RequestAsync calls it first, asks
 * the system only when something is missing, and folds the grant results into one status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.OS;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace AlnoNo.Droid.Ble
{
    class BluetoothConnectPermission : BasePlatformPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                // Both lists carry the two location permissions; only the Bluetooth pair changes
                // with the release.
                if (Build.VERSION.SdkInt < BuildVersionCodes.S)
                {
                    return  new List<(string androidPermission, bool isRuntime)>
                    {
                        (Manifest.Permission.AccessCoarseLocation, true),
                        (Manifest.Permission.AccessFineLocation, true),
                        (Manifest.Permission.Bluetooth, true),
                        (Manifest.Permission.BluetoothAdmin, true)
                    }.ToArray();
                }
                else
                {
                    return  new List<(string androidPermission, bool isRuntime)>
                    {
                        (Manifest.Permission.AccessCoarseLocation, true),
                        (Manifest.Permission.AccessFineLocation, true),
                        (Manifest.Permission.BluetoothScan,true),
                        (Manifest.Permission.BluetoothConnect, true),
                    }.ToArray();
                }
            }
        }

        public override Task<PermissionStatus> CheckStatusAsync()
        {
            // Checking stops at the first permission not granted. A missing location permission,
            // BluetoothScan or legacy Bluetooth gives Restricted, while only the last permission
            // of each branch gives Denied.
            if(DoCheck(Manifest.Permission.AccessFineLocation) != PermissionStatus.Granted)
            {
                return Task.FromResult(PermissionStatus.Restricted);
            }
            if (DoCheck(Manifest.Permission.AccessCoarseLocation) != PermissionStatus.Granted)
            {
                return Task.FromResult(PermissionStatus.Restricted);
            }

            if (Build.VERSION.SdkInt < BuildVersionCodes.S)
            {
                if(DoCheck(Manifest.Permission.Bluetooth) != PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Restricted);
                }
                if(DoCheck(Manifest.Permission.BluetoothAdmin) != PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Denied);
                }
                return Task.FromResult(PermissionStatus.Granted);
            }
            else
            {
                if (DoCheck(Manifest.Permission.BluetoothScan) != PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Restricted);
                }
                if (DoCheck(Manifest.Permission.BluetoothConnect) != PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Denied);
                }
                return Task.FromResult(PermissionStatus.Granted);
            }
        }

        public override async Task<PermissionStatus> RequestAsync()
        {
            var status = await CheckStatusAsync();
            // When everything is already granted, no system prompt is shown.
            if (status == PermissionStatus.Granted)
            {
                return status;
            }

            // This empty result is only a starting value; both branches below replace it.
            var next = new PermissionResult(new string[0], new Android.Content.PM.Permission[0]);

            if (Build.VERSION.SdkInt < BuildVersionCodes.S)
            {
                next = await DoRequest(new string[] { Manifest.Permission.AccessFineLocation,Manifest.Permission.AccessCoarseLocation, Manifest.Permission.Bluetooth, Manifest.Permission.BluetoothAdmin });
            }
            else
            {
                next = await DoRequest(new string[] { Manifest.Permission.AccessFineLocation,Manifest.Permission.AccessCoarseLocation, Manifest.Permission.BluetoothScan, Manifest.Permission.BluetoothConnect });
            }

            // Each request array holds four permissions, so a count of 4 means all were granted.
            // For example, location granted but BluetoothScan and BluetoothConnect refused counts
            // 2 and returns Restricted, and nothing granted counts 0 and returns Denied.
            switch (next.GrantResults.Count(x => x == Android.Content.PM.Permission.Granted))
            {
                case 0:
                    return PermissionStatus.Denied;

                case 4:
                    return PermissionStatus.Granted;

                default:
                    return PermissionStatus.Restricted;
            }
        }

    }
}
