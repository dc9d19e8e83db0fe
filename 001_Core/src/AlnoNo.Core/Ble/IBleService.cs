/*
 * Exposes the Bluetooth state and its changes, scanning for devices into a device adapter under a
 * scanning configuration, stopping that scan and rescanning a single device.
 */
using System;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.EventArgs;

namespace AlnoNo.Core.Ble
{
    public interface IBleService
    {
        bool IsOn { get; }

        bool IsScanning { get; }

        BluetoothState State { get; }

        event EventHandler<BluetoothStateChangedArgs> StateChanged;

        void StartScanningForDevices(IBleDeviceAdapter deviceAdapter, IBleScanningConfiguration configuration);

        void StopScanningForDevices();

        void RescanDevice(BleDevice device);
    }
}
