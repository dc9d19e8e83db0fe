// Stand-in for Plugin.BLE (a device: plain stand-in): the simulated Bluetooth adapter. A scan reports
// every simulated clock that advertises one of the requested service UUIDs, then ends after ScanTimeout
// with ScanTimeoutElapsed (a cancelled scan just ends). Connecting and disconnecting change the clock's
// State and raise DeviceConnected / DeviceDisconnected; a clock that loses its connection raises
// DeviceConnectionLost. Events of a scan or connect are raised on the caller's synchronization context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// Scans by reporting each clock in the Bluetooth object's list that advertises a requested
    /// service UUID and passes the filter; with no UUIDs given, every clock matches. The scan then
    /// waits ScanTimeout before raising ScanTimeoutElapsed, and a cancelled scan ends without that
    /// event. Connect, disconnect and connection loss go through the clock's own state methods
    /// before the matching event is raised.
    /// </summary>
    public class SimulatedAdapter : IAdapter
    {
        private readonly SimulatedBluetoothLE _ble;
        private volatile bool _isScanning;

        internal SimulatedAdapter(SimulatedBluetoothLE ble)
        {
            _ble = ble;
        }

        public event EventHandler<DeviceEventArgs> DeviceDiscovered;
        public event EventHandler<DeviceEventArgs> DeviceConnected;
        public event EventHandler<DeviceEventArgs> DeviceDisconnected;
        public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        public event EventHandler ScanTimeoutElapsed;

        public bool IsScanning => _isScanning;

        /// <summary>
        /// The scan never reads this setting, unlike Plugin.BLE, where on Android it selects the
        /// platform scan mode.
        /// </summary>
        public ScanMode ScanMode { get; set; } = ScanMode.LowPower;

        /// <summary>How long a scan runs, in milliseconds, before ScanTimeoutElapsed.</summary>
        public int ScanTimeout { get; set; } = 1000;

        public async Task StartScanningForDevicesAsync(Guid[] serviceUuids, Func<IDevice, bool> deviceFilter, bool allowDuplicatesKey, CancellationToken cancellationToken)
        {
            if (_isScanning)
            {
                Trace.Message("Simulated adapter: already scanning.");
                return;
            }

            if (!_ble.IsOn)
            {
                Trace.Message("Simulated adapter: Bluetooth is off, no scan.");
                return;
            }

            _isScanning = true;
            try
            {
                await Task.Yield();
                foreach (var clock in _ble.Clocks)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    if (IsAdvertising(clock, serviceUuids) && (deviceFilter == null || deviceFilter(clock)))
                    {
                        DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = clock });
                    }
                }

                if (!await WaitAsync(ScanTimeout, cancellationToken))
                {
                    return;
                }
            }
            finally
            {
                _isScanning = false;
            }

            ScanTimeoutElapsed?.Invoke(this, EventArgs.Empty);
        }

        public async Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
        {
            var clock = Find(device);
            cancellationToken.ThrowIfCancellationRequested();
            if (!_ble.IsOn)
            {
                throw new DeviceConnectionException(clock.Id, clock.Name, "Bluetooth is off.");
            }

            if (!clock.BeginConnect())
            {
                return;
            }

            try
            {
                await Task.Yield();
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                clock.EndConnect(false);
                throw;
            }

            clock.EndConnect(true);
            Trace.Message("Simulated adapter: connected to '{0}'.", clock.Name);
            DeviceConnected?.Invoke(this, new DeviceEventArgs { Device = clock });
        }

        public async Task DisconnectDeviceAsync(IDevice device)
        {
            var clock = Find(device);
            if (!clock.Disconnect())
            {
                return;
            }

            await Task.Yield();
            Trace.Message("Simulated adapter: disconnected from '{0}'.", clock.Name);
            DeviceDisconnected?.Invoke(this, new DeviceEventArgs { Device = clock });
        }

        internal void OnConnectionLost(SimulatedClock clock, string message)
        {
            DeviceConnectionLost?.Invoke(this, new DeviceErrorEventArgs { Device = clock, ErrorMessage = message });
        }

        private static bool IsAdvertising(SimulatedClock clock, Guid[] serviceUuids)
        {
            return serviceUuids == null || serviceUuids.Length == 0 || serviceUuids.Contains(clock.ClockType.AdvertisedServiceUuid);
        }

        private static async Task<bool> WaitAsync(int milliseconds, CancellationToken cancellationToken)
        {
            try
            {
                await Task.Delay(milliseconds, cancellationToken);
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        private SimulatedClock Find(IDevice device)
        {
            if (device is SimulatedClock clock && _ble.Clocks.Contains(clock))
            {
                return clock;
            }

            throw new ArgumentException("The device is not a simulated clock of this adapter.", nameof(device));
        }
    }
}
