/*
 * Wraps the Plugin.BLE adapter to run one scan at a time for an IBleDeviceAdapter, which receives
 * permission results, scan start and stop, and device discovered, connected, disconnected and lost
 * callbacks. Discovered devices are matched against the advertising service UUIDs of the current
 * scanning configuration. They are cached by device id in a dictionary shared by all handlers, so
 * later events reuse the same BleDevice. StartScanningForDevices stores the adapter and
 * configuration before scanning starts, and the event handlers read them. FinalizeDeviceScanning,
 * reached by a stop or a scan timeout, reports lost devices and clears the adapter. GuidHelper
 * turns advertisement bytes into Guids in two byte orders.
 */
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Extensions;
using AlnoNo.Core.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace AlnoNo.Core.Ble
{
    public class BleService : IBleService
    {
        /// <summary>
        /// Cache of recognised devices keyed by platform device id. Entries are added on discovery
        /// and removed on connection loss, on RescanDevice, or when older than 30 seconds at scan
        /// start.
        /// </summary>
        private readonly Dictionary<Guid, BleDevice> _bleDevices;
        private readonly IBluetoothLE _ble;
        private readonly IAdapter _adapter;
        private readonly IBlePermissions _blePermissions;
        private readonly ILogManager _logManager;
        private readonly ILogger _logger;

        /// <summary>
        /// Non-null only while a scan started here is running; StopScanningForDevices uses it to
        /// test whether a scan is active.
        /// </summary>
        private CancellationTokenSource _deviceScanningCts;
        private IBleDeviceAdapter _deviceAdapter;
        /// <summary>
        /// Snapshot of the adapter's devices taken at scan start, compared with the cache when the
        /// scan ends.
        /// </summary>
        private List<BleDevice> _deviceAdapterDevices;
        private IBleScanningConfiguration _currentScanningConfiguration;
        /// <summary>
        /// True while StartScanningForDevices awaits permissions, so IsScanning already reports
        /// true before the platform adapter starts scanning.
        /// </summary>
        private bool _isStartScanning;

        private BleService()
        {
            _bleDevices = new Dictionary<Guid, BleDevice>();
        }

        public BleService(IBluetoothLE ble, IBlePermissions blePermissions, ILogManager logManager) : this()
        {
            _ble = ble;
            _blePermissions = blePermissions;
            _logManager = logManager;
            _logger = logManager.GetLog();

            _adapter = ble.Adapter;
            // Handlers are attached once and run for every adapter event. Each one checks the
            // cache, and most check _deviceAdapter, before forwarding.
            _adapter.DeviceConnected += OnDeviceConnected;
            _adapter.DeviceDiscovered += OnDeviceDiscovered;
            _adapter.DeviceDisconnected += OnDeviceDisconnected;
            _adapter.DeviceConnectionLost += OnDeviceConnectionLost;
            _adapter.ScanTimeoutElapsed += OnScanTimeoutElapsed;
        }

        public bool IsOn => _ble.IsOn;

        public bool IsScanning => _isStartScanning || _adapter.IsScanning;

        public BluetoothState State => _ble.State;

        public event EventHandler<BluetoothStateChangedArgs> StateChanged
        {
            add => _ble.StateChanged += value;
            remove => _ble.StateChanged -= value;
        }

        /// <summary>
        /// Callers get no task, so results arrive only through the deviceAdapter callbacks.
        /// Permission is requested only when the status check fails, and a refusal reports false
        /// with no scan.
        /// </summary>
        public async void StartScanningForDevices(IBleDeviceAdapter deviceAdapter, IBleScanningConfiguration configuration)
        {
            _isStartScanning = true;
            try
            {
                if (!await _blePermissions.CheckPermissionStatusAsync())
                {
                    if (!await _blePermissions.RequestPermissionAsync())
                    {
                        deviceAdapter.OnPermissionGranted(false);
                        return;
                    }
                }

                deviceAdapter.OnPermissionGranted(true);

                // A scan starts only when Bluetooth is on, no platform scan is running, and either
                // the configuration forces it or the adapter has no devices yet. Otherwise the
                // adapter is told scanning stopped, with isTimeout false.
                if (IsOn && (configuration.IsForce || !deviceAdapter.HasDevices) && !_adapter.IsScanning)
                {
                    _deviceAdapter = deviceAdapter;
                    _currentScanningConfiguration = configuration;
                    await StartScanForDevicesAsync();
                }
                else
                {
                    deviceAdapter.OnDeviceScanningStopped(false);
                }
            }
            finally
            {
                // Reset in finally so IsScanning falls back to the platform flag even if a
                // permission call throws.
                _isStartScanning = false;
            }
        }

        public void StopScanningForDevices()
        {
            // Read once into a local because FinalizeDeviceScanning sets the field to null.
            var cts = _deviceScanningCts;
            if (cts != null)
            {
                cts.Cancel();
                // Reports the end of the scan as a stop rather than a timeout.
                FinalizeDeviceScanning(false);
            }
        }

        private async System.Threading.Tasks.Task StartScanForDevicesAsync()
        {
            _deviceAdapter.OnDeviceScanningStarted();
            _deviceAdapterDevices = _deviceAdapter.GetDevices().ToList();

            // Cached discoveries older than 30000 ms (30 s) are dropped. Devices not seen again in
            // this scan are then reported as lost when it finishes, and rediscovered ones are
            // rebuilt from their advertisement.
            var outdatedDeviceDiscoveries = _bleDevices.Where(item => item.Value.DiscoveryAgeMilliseconds > 30000).Select(item => item.Key).ToList();
            foreach (var item in outdatedDeviceDiscoveries)
                _bleDevices.Remove(item);

            _deviceScanningCts = new CancellationTokenSource();
            _adapter.ScanMode = ScanMode.LowLatency;
            // The platform scan is filtered to the advertising UUIDs of every configured service.
            var serviceUuids = _currentScanningConfiguration.ServicesConfigurations.Select(c => c.AdvertisingServiceUuid).ToArray();
            await _adapter.StartScanningForDevicesAsync(serviceUuids, _deviceScanningCts.Token);
        }

        private void OnDeviceConnected(object sender, DeviceEventArgs e)
        {
            if (_bleDevices.TryGetValue(e.Device.Id, out var bleDevice))
            {
                if (_deviceAdapter != null)
                    _deviceAdapter.OnDeviceConnected(bleDevice);
            }
        }

        private void OnDeviceDiscovered(object sender, DeviceEventArgs e)
        {
            try
            {
                BleDevice bleDevice = null;
                // A cached device only has its discovery time refreshed; its advertisement is not
                // parsed again.
                if (_bleDevices.TryGetValue(e.Device.Id, out var knownBleDevice))
                {
                    bleDevice = knownBleDevice;
                    bleDevice.UpdateDiscoveryDateTime();
                }
                else
                {
                    // Only the complete list of 128-bit service UUIDs is examined; devices without
                    // that record are logged and skipped.
                    var advRecord = e.Device.AdvertisementRecords.FirstOrDefault(r => r.Type == AdvertisementRecordType.UuidsComplete128Bit);
                    if (advRecord == null)
                    {
                        _logger.Warn("Advertised service data record not found. Device '{0} ({1})' not recognized.", e.Device.Name, e.Device.Id);
                        return;
                    }

                    var advServiceUuid = GuidHelper.Parse(advRecord.Data);
                    var serviceUuid = advServiceUuid;

                    // Matching tries the bytes as-is first, then in the order ParseSpecial
                    // produces, so a configured UUID matches in either byte order.
                    var serviceConfiguration = _currentScanningConfiguration.ServicesConfigurations.FirstOrDefault(c => c.AdvertisingServiceUuid == serviceUuid);
                    if (serviceConfiguration == null)
                    {
                        serviceUuid = GuidHelper.ParseSpecial(advRecord.Data);
                        serviceConfiguration = _currentScanningConfiguration.ServicesConfigurations.FirstOrDefault(c => c.AdvertisingServiceUuid == serviceUuid);
                        if (serviceConfiguration == null)
                        {
                            _logger.Warn("Advertised service uuid '{0}' does not match a known service uuid. Device '{1} ({2})' not recognized.", advServiceUuid, e.Device.Name, e.Device.Id);
                            return;
                        }
                    }

                    // Both parsings are stored on the device regardless of which one matched.
                    bleDevice = new BleDevice(e.Device, _adapter, serviceConfiguration, _logManager)
                    {
                        DiscoveryServiceUuid = advServiceUuid,
                        DiscoverySpecialServiceUuid = GuidHelper.ParseSpecial(advRecord.Data)
                    };

                    _bleDevices.Add(bleDevice.Device.Id, bleDevice);
                }

                if (_deviceAdapter != null && bleDevice != null)
                    _deviceAdapter.AddOrUpdateDevice(bleDevice);
            }
            catch (Exception exception)
            {
                // Any failure, for example a record whose length new Guid rejects, is logged and
                // that discovery event is dropped.
                _logger.Error("Error during device discovery. Message: {0}, {1}", exception.Message, exception.StackTrace);
            }
        }

        private void OnDeviceDisconnected(object sender, DeviceEventArgs e)
        {
            if (_bleDevices.TryGetValue(e.Device.Id, out var bleDevice))
            {
                _deviceAdapter?.OnDeviceDisconnected(bleDevice);
            }
        }

        private void OnDeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            if (_bleDevices.TryGetValue(e.Device.Id, out var bleDevice))
            {
                _deviceAdapter?.OnDeviceConnectionLost(bleDevice);
                // Removed after notifying, so the next discovery of this id builds a fresh
                // BleDevice.
                _bleDevices.Remove(e.Device.Id);
            }
        }

        private void OnScanTimeoutElapsed(object sender, EventArgs e)
        {
            FinalizeDeviceScanning(true);
        }

        /// <summary>
        /// Shared end of a scan for both stop and timeout. Devices the adapter held at scan start
        /// but no longer cached are reported lost. The adapter reference is then cleared, so
        /// discovery and connection events are not forwarded until the next scan.
        /// </summary>
        private void FinalizeDeviceScanning(bool isTimeout)
        {
            _deviceScanningCts?.Dispose();
            _deviceScanningCts = null;

            if (_deviceAdapter != null)
            {
                foreach (var device in _deviceAdapterDevices.Where(d => !_bleDevices.ContainsKey(d.Device.Id)))
                    _deviceAdapter.OnDeviceConnectionLost(device);

                _deviceAdapter.OnDeviceScanningStopped(isTimeout);
                _deviceAdapter = null;
            }
        }

        /// <summary>
        /// Forgets a cached device so its next advertisement is parsed and matched again; a null
        /// device or id does nothing.
        /// </summary>
        public void RescanDevice(BleDevice device)
        {
            var deviceId = device?.Device?.Id;
            if (deviceId.HasValue)
                _bleDevices.Remove(deviceId.Value);
        }
    }

    public static class GuidHelper
    {
        /// <summary>
        /// Uses the bytes in the order new Guid(byte[]) expects; that constructor requires exactly
        /// 16 bytes.
        /// </summary>
        public static Guid Parse(byte[] bytes)
        {
            return new Guid(bytes);
        }

        /// <summary>
        /// Works on a copy: it reverses bytes 0 to 3 and swaps 4 with 5 and 6 with 7, leaving the
        /// rest unchanged. Input shorter than 8 bytes gives Guid.Empty. Example: 00 01 02 03 04 05
        /// 06 07 becomes 03 02 01 00 05 04 07 06.
        /// </summary>
        public static Guid ParseSpecial(byte[] bytes)
        {
            if (bytes.Length < 8) return Guid.Empty;

            var output = (byte[])bytes.Clone();

            output[0] = bytes[3];
            output[1] = bytes[2];
            output[2] = bytes[1];
            output[3] = bytes[0];

            output[4] = bytes[5];
            output[5] = bytes[4];

            output[6] = bytes[7];
            output[7] = bytes[6];

            return new Guid(output);
        }
    }
}
