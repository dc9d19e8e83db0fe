/*
 * Wraps one discovered BLE peripheral and turns a raw adapter connection into a set of GATT
 * characteristics looked up by UUID. ConnectWithTimeoutAsync makes repeated attempts, and each
 * attempt calls ConnectAsync with its own timeout. ConnectAsync calls Release, connects through
 * the adapter, then resolves the data service and the optional name, password and restore
 * characteristics into the shared dictionary and capability flags. Callers then fetch
 * characteristics with TryGetCharacteristic. Release and DisconnectAsync empty that dictionary and
 * reset the flags, so lookups fail until the next successful connect.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Extensions;
using AlnoNo.Core.Ble.Exceptions;
using AlnoNo.Core.Logging;

namespace AlnoNo.Core.Ble
{
    public class BleDevice
    {
        private readonly IAdapter _adapter;
        private readonly ILogger _logger;

        /// <summary>
        /// Keyed by the UUID the caller asks for, not always the characteristic's own Id: adopted
        /// and fallback characteristics are stored under the requested UUID or DeviceNameUuid.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ICharacteristic> _characteristics;
        /// <summary>
        /// Name override; while it is null, Name returns the device's own name, so setting null
        /// restores that.
        /// </summary>
        private string _realName;

        /// <summary>
        /// Only creates the dictionary; the internal constructor chains to it so the dictionary
        /// exists before anything else is set.
        /// </summary>
        private BleDevice()
        {
            _characteristics = new ConcurrentDictionary<Guid, ICharacteristic>();
        }

        internal BleDevice(IDevice device, IAdapter adapter, IBleServiceConfiguration serviceConfiguration, ILogManager logManager)
            : this()
        {
            _adapter = adapter;
            _logger = logManager.GetLog();

            Device = device;
            ServiceConfiguration = serviceConfiguration;

            // Stamped with local time; UpdateDiscoveryDateTime refreshes it and
            // DiscoveryAgeMilliseconds measures from it.
            DiscoveryDateTime = DateTime.Now;
        }

        public DateTime DiscoveryDateTime { get; protected set; }

        public IDevice Device { get; }

        public Guid DiscoveryServiceUuid { get; set; }

        public Guid DiscoverySpecialServiceUuid { get; set; }

        public IBleServiceConfiguration ServiceConfiguration { get; }

        public bool CanChangeName { get; protected set; }

        public bool CanChangePassword { get; protected set; }

        public bool CanRestoreDevice { get; protected set; }

        public string Name
        {
            get { return _realName ?? Device.Name; }
            set { _realName = value; }
        }

        /// <summary>
        /// Plain clock difference: discovered at 10:00:00.000 and read at 10:00:01.500 gives 1500.
        /// </summary>
        public double DiscoveryAgeMilliseconds => (DateTime.Now - DiscoveryDateTime).TotalMilliseconds;

        public void UpdateDiscoveryDateTime()
        {
            DiscoveryDateTime = DateTime.Now;
        }

        /// <summary>
        /// Runs at the start of every connect and disconnect, so lookups and capability flags never
        /// carry over from an earlier connection.
        /// </summary>
        public virtual void Release()
        {
            _characteristics.Clear();
            CanChangeName = CanChangePassword = CanRestoreDevice = false;
        }

        /// <summary>
        /// Returns false before the first successful connect and after any Release, even though the
        /// device object still exists.
        /// </summary>
        public bool TryGetCharacteristic(Guid characteristicUuid, out ICharacteristic characteristic)
        { 
            return _characteristics.TryGetValue(characteristicUuid, out characteristic);
        }

        /// <summary>
        /// retryCount counts total attempts, not extra ones: with 6, failures take it to 5, 4, 3,
        /// 2, 1, and the sixth failure takes it to 0 and rethrows; with 1 or 0 there is exactly one
        /// attempt. Each attempt gets a fresh timeout, so with the defaults the connect phases
        /// alone can take about 6 × 20000 ms.
        /// </summary>
        public async Task<DeviceState> ConnectWithTimeoutAsync(int timeout = 20000, int retryCount = 6, CancellationToken cancellationToken = default, bool configurationOnly = false)
        {
            while (true)
            {
                try
                {
                    _logger.Info("ConnectWithTimeoutAsync to device {0} (Retry Count: {1})", Device?.Name ?? "unknown", retryCount);

                    /* 
                     * Check if we are already connected. This can happen on Android after switchting an
                     * appliance off and on.
                     * In that case cancel any further action.
                     */
                    if (Device.State == DeviceState.Connected)
                    {
                        // Returns without calling ConnectAsync, so the characteristic dictionary
                        // and flags stay as they were.
                        return Device.State;
                    }

                    using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        // The linked source fires on either the caller's token or this attempt's
                        // timeout; disposing it after each attempt stops its timer.
                        cts.CancelAfter(timeout);
                        return await ConnectAsync(cts.Token, configurationOnly);
                    }
                }
                catch (BleConnectionException)
                {
                    // Cancelling with OperationCanceledException if specified cancellationToken cancelled
                    if (cancellationToken.IsCancellationRequested)
                    {
                        // ConnectAsync wraps every failure in BleConnectionException, so every
                        // failed attempt lands here. Checking the caller's own token tells a
                        // caller cancellation apart from this attempt's timeout, and a caller
                        // cancellation is reported instead of retried.
                        throw new OperationCanceledException(cancellationToken);
                    }

                    // Retry on internal timeout cancelation
                    if (--retryCount <= 0)
                    {
                        _logger.Info("ConnectWithTimeoutAsync to device {0} failed", Device?.Name ?? "unknown");
                        // A bare rethrow keeps the last attempt's exception and stack trace.
                        throw;
                    }
                }
            }
        }

        private async Task<DeviceState> ConnectAsync(CancellationToken cancellationToken = default, bool configurationOnly = false)
        {
            // Clears state first so a failed attempt leaves no characteristics from a previous
            // connection.
            Release();

            try
            {
                await _adapter.ConnectToDeviceAsync(Device, new ConnectParameters(false, true), cancellationToken);

                try
                {
                    // If the adapter returns without reaching Connected, no discovery runs and
                    // that state is returned as is.
                    if (Device.State == DeviceState.Connected)
                    {
                        if (!configurationOnly)
                        {
                            // Both must resolve or the connect fails, and each is stored under
                            // exactly this UUID.
                            var requiredCharacteristicUuids = new[]
                            {
                                ServiceConfiguration.RecvUuid,
                                ServiceConfiguration.SendUuid
                            };

                            // The service is looked up by the configured UUID, then
                            // DiscoveryServiceUuid, then DiscoverySpecialServiceUuid, and the
                            // first non-null result is used.
                            var service = await Device.GetServiceAsync(ServiceConfiguration.ServiceUuid, cancellationToken);
                            if (service == null)
                            {
                                service = await Device.GetServiceAsync(DiscoveryServiceUuid, cancellationToken);
                            }
                            if (service == null)
                            {
                                service = await Device.GetServiceAsync(DiscoverySpecialServiceUuid, cancellationToken);
                            }
                            if (service != null)
                            {
                                var characteristics = await service.GetCharacteristicsAsync();
                                var serviceUuidString = service.Id.ToString();

                                foreach (var cuuid in requiredCharacteristicUuids)
                                {
                                    var characteristic = characteristics.FirstOrDefault(c => c.Id == cuuid);

                                    // try to find via adopted uuid
                                    if (characteristic == null)
                                    {
                                        // Builds the adopted UUID by copying the found service's
                                        // UUID string and replacing only character 7, the last
                                        // digit of the first group, with the same character of the
                                        // wanted UUID. For example, service
                                        // 12345670-aaaa-bbbb-cccc-dddddddddddd and wanted
                                        // abcdef01-… give 12345671-aaaa-bbbb-cccc-dddddddddddd.
                                        var sbuuid = cuuid.ToString();
                                        var sadoptedCuuid = new StringBuilder(serviceUuidString);
                                        sadoptedCuuid[7] = sbuuid[7];
                                        var adoptedCuuid = new Guid(sadoptedCuuid.ToString());

                                        characteristic = characteristics.FirstOrDefault(c => c.Id == adoptedCuuid);
                                    }

                                    if (characteristic == null)
                                    {
                                        throw new BleDiscoveryException(string.Format("Failed to discover characteristic with UUID '{0}'.", cuuid));
                                    }

                                    // Stored under the requested UUID even when found through the
                                    // adopted one, so callers always look up RecvUuid or SendUuid.
                                    _characteristics.TryAdd(cuuid, characteristic);
                                }
                            }
                            else
                            {
                                // Reached when none of the three service UUIDs resolves to a
                                // service.
                                throw new BleDiscoveryRefusedException("Characteristic discovery refused. Bonding limit reached or invalid GATT server.");
                            }

                            // Name support is optional: a missing service or characteristic, or
                            // one that is not writable, just leaves CanChangeName false.
                            var deviceInfoService = await Device.GetServiceAsync(GenericServiceUuid, cancellationToken);
                            if (deviceInfoService != null)
                            {
                                var deviceNameCharacteristic = await deviceInfoService.GetCharacteristicAsync(DeviceNameUuid);
                                if (deviceNameCharacteristic != null)
                                {
                                    if (deviceNameCharacteristic.CanWrite && _characteristics.TryAdd(DeviceNameUuid, deviceNameCharacteristic))
                                    {
                                        CanChangeName = true;
                                    }
                                }
                            }
                        }

                        // Runs in both modes; configurationOnly skips only the data service and
                        // the primary name lookup.
                        var deviceConfigurationService = await Device.GetServiceAsync(DeviceConfigurationServiceUuid, cancellationToken);
                        if (deviceConfigurationService != null)
                        {
                            var passwordCharacteristic = await deviceConfigurationService.GetCharacteristicAsync(PasswordUuid);
                            if (passwordCharacteristic != null)
                            {
                                if (passwordCharacteristic.CanWrite && _characteristics.TryAdd(PasswordUuid, passwordCharacteristic))
                                {
                                    CanChangePassword = true;
                                }
                            }

                            var restoreCharacteristic = await deviceConfigurationService.GetCharacteristicAsync(RestoreUuid);
                            if (restoreCharacteristic != null)
                            {
                                if (restoreCharacteristic.CanWrite && _characteristics.TryAdd(RestoreUuid, restoreCharacteristic))
                                {
                                    CanRestoreDevice = true;
                                }
                            }

                            // This is the only name source in configurationOnly mode, because
                            // Release left CanChangeName false and the primary lookup was skipped.
                            // It is stored under DeviceNameUuid, so callers need only one key.
                            if (!CanChangeName)
                            {
                                // fallback: writable device name in the device configuration service
                                var fallbackDeviceNameCharacteristic = await deviceConfigurationService.GetCharacteristicAsync(FallbackDeviceNameUuid);
                                if (fallbackDeviceNameCharacteristic != null)
                                {
                                    if (fallbackDeviceNameCharacteristic.CanWrite && _characteristics.TryAdd(DeviceNameUuid, fallbackDeviceNameCharacteristic))
                                    {
                                        CanChangeName = true;
                                    }
                                }
                            }
                        }
                        else if (configurationOnly)
                        {
                            _logger.Warn("No restore service found in configuration only connect");
                        }
                    }
                }
                catch (BleDiscoveryRefusedException)
                {
                    // Disconnects before rethrowing so a failed discovery does not leave the link
                    // open; the outer catch then wraps the exception in BleConnectionException.
                    await DisconnectAsync();
                    throw;
                }
                catch (BleDiscoveryException)
                {
                    await DisconnectAsync();
                    throw;
                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch (Exception ex)
                {
                    // Catches any other discovery error, including a cancellation or timeout
                    // raised inside GetServiceAsync. That case reaches the caller as a
                    // BleDiscoveryException inside a BleConnectionException, not through the
                    // OperationCanceledException branch below.
                    await DisconnectAsync();
                    throw new BleDiscoveryException("Error during service and characteristic discovery. See inner exception for more details.", ex);
                }

                return Device.State;
            }
            catch (OperationCanceledException operationCanceledException)
            {
                // Only cancellation from ConnectToDeviceAsync itself gets here, because discovery
                // errors have already been wrapped.
                throw new BleConnectionException(operationCanceledException);
            }
            catch (Plugin.BLE.Abstractions.Exceptions.DeviceConnectionException deviceConnectionException)
            {
                throw new BleConnectionException(deviceConnectionException);
            }
            catch (Exception ex)
            {
                // Every other error, including the rethrown discovery exceptions, becomes
                // BleConnectionException, and that is what lets ConnectWithTimeoutAsync retry
                // discovery failures too.
                throw new BleConnectionException("Error during connect. See inner exception for more details.", ex);
            }
        }

        public async Task DisconnectAsync()
        {
            _logger.Info("DisconnectAsync from device {0}", Device?.Name ?? "unknown");

            // Release runs before the adapter call, so lookups already fail even if disconnecting
            // throws.
            Release();
            await _adapter.DisconnectDeviceAsync(Device);
        }

        /// <summary>
        /// Built from short 16-bit forms with the plugin's extension; being static, every instance
        /// uses the same keys.
        /// </summary>
        public static readonly Guid GenericServiceUuid = GuidExtension.UuidFromPartial(0x1800);
        public static readonly Guid DeviceNameUuid = GuidExtension.UuidFromPartial(0x2A00);

        /// <summary>
        /// The "D" format requires the 36-character hyphenated form, so a malformed literal fails
        /// when the type is first initialized.
        /// </summary>
        public static readonly Guid DeviceConfigurationServiceUuid = Guid.ParseExact("d2ca022c-c146-435a-921f-9f2097650cae", "D");
        public static readonly Guid PasswordUuid = Guid.ParseExact("38ba84d8-6bc7-4f24-8992-cf3e0f8757b5", "D");
        public static readonly Guid RestoreUuid = Guid.ParseExact("474cd5b4-5beb-429f-924f-e1c0b8d053b8", "D");
        public static readonly Guid FallbackDeviceNameUuid = Guid.ParseExact("53ec3a3e-8060-4ca0-af7b-aecd007e8fc5", "D");
    }
}
