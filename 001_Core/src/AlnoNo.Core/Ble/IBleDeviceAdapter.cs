/*
 * Declares what receives a BLE scan's results: it holds the found devices, which the scan adds or
 * updates and can clear. It also gets callbacks when scanning starts or stops, when devices
 * connect, lose their connection or disconnect, when an RSSI update fails, and when a permission
 * request is answered.
 */
using System;
using System.Collections.Generic;

namespace AlnoNo.Core.Ble
{
    /// <summary>
    /// Receives the devices and events of a scan started with <see cref="IBleService.StartScanningForDevices"/>.
    /// </summary>
    public interface IBleDeviceAdapter
    {
        bool HasDevices { get; }

        IEnumerable<BleDevice> GetDevices();

        void AddOrUpdateDevice(BleDevice device);

        void ClearDevices();

        void OnDeviceScanningStarted();

        void OnDeviceScanningStopped(bool isTimeout);

        void OnDeviceConnected(BleDevice device);

        void OnDeviceConnectionLost(BleDevice device);

        void OnDeviceDisconnected(BleDevice device);

        void OnRssiUpdateFailed(BleDevice device, Exception exception);

        void OnPermissionGranted(bool isGranted);
    }
}
