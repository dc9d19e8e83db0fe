using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using AlnoNo.Core.Ble;
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.Logging;
using AlnoNo.Core.Components;
using AlnoNo.Ble.Exceptions;

namespace AlnoNo.Ble
{
    /// <summary>
    /// Implements the complete communication layer from message level to connected BLE device.
    /// </summary>
    public class AmberDeviceController
    {
        protected readonly AmberBleServer _amberBleServer;

        /// <summary>
        /// Initialize a new instance of <see cref="AmberDeviceController"/>.
        /// </summary>
        /// <param name="amberBleServer">The <see cref="AmberBleServer"/> instance containing all communication logic.</param>
        public AmberDeviceController(AmberBleServer amberBleServer)
        {
            _amberBleServer = amberBleServer;
        }

        /// <summary>
        /// Reset Bluetooth configuration to factory settings.
        /// </summary>
        public static async Task<bool> ExecuteBluetoothConfigurationReset(BleDevice bleDevice, TaskCompletionSource<byte[]> restoreCommandSource)
        {
            var result = false;
            // Connection is made with the default timeout and retry settings of
            // ConnectWithTimeoutAsync.
            var state = await bleDevice.ConnectWithTimeoutAsync();
            if (state == DeviceState.Connected)
            {
                try
                {
                    // The restore command is awaited only after the device is connected. If the
                    // source never completes, the device stays connected. If the source faults,
                    // the exception propagates after the finally block disconnects.
                    var restoreCommand = await restoreCommandSource.Task;
                    if (bleDevice.TryGetCharacteristic(BleDevice.RestoreUuid, out var characteristic))
                    {
                        if (restoreCommand != null)
                        {
                            // A null command skips the write and leaves the result false. The
                            // write is cancelled after 3000 ms.
                            result = await characteristic.WriteAsync(restoreCommand, new CancellationTokenSource(3000).Token);
                        }
                        // This pause also runs when nothing was written, and always before the
                        // disconnect.
                        await Task.Delay(500);
                    }
                }
                finally
                {
                    // Runs on every path once connected, so this method never leaves the device
                    // connected.
                    await bleDevice.DisconnectAsync();
                }
            }

            return result;
        }
    }
}
