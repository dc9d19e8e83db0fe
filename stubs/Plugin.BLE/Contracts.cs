// Stand-in for Plugin.BLE (not served by any registry here): the contracts of Plugin.BLE.Abstractions
// that the app calls, with the same names and signatures.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        event EventHandler<BluetoothStateChangedArgs> StateChanged;

        BluetoothState State { get; }

        bool IsOn { get; }

        IAdapter Adapter { get; }
    }

    /// <summary>
    /// Plugin.BLE's IAdapter also has StopScanningForDevicesAsync and the DiscoveredDevices and
    /// ConnectedDevices lists; this stub has none of them.
    /// </summary>
    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceEventArgs> DeviceConnected;
        event EventHandler<DeviceEventArgs> DeviceDisconnected;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        event EventHandler ScanTimeoutElapsed;

        bool IsScanning { get; }

        ScanMode ScanMode { get; set; }

        Task StartScanningForDevicesAsync(Guid[] serviceUuids, Func<IDevice, bool> deviceFilter, bool allowDuplicatesKey, CancellationToken cancellationToken);

        Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice
    {
        Guid Id { get; }

        string Name { get; }

        int Rssi { get; }

        DeviceState State { get; }

        /// <summary>The platform's own device object (BluetoothPairingRequest bonds through it).</summary>
        object NativeDevice { get; }

        IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
    }

    public interface IService
    {
        Guid Id { get; }

        IDevice Device { get; }

        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync(CancellationToken cancellationToken = default);

        Task<ICharacteristic> GetCharacteristicAsync(Guid id, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Plugin.BLE's ICharacteristic also has ReadAsync and CanRead; this stub offers neither.
    /// </summary>
    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        Guid Id { get; }

        bool CanWrite { get; }

        byte[] Value { get; }

        IService Service { get; }

        CharacteristicWriteType WriteType { get; set; }

        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default);

        Task StartUpdatesAsync(CancellationToken cancellationToken = default);

        Task StopUpdatesAsync(CancellationToken cancellationToken = default);
    }
}
