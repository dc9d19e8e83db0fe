/*
 * Sends request messages to BLE devices and matches incoming notification data back to the
 * requests waiting for it. AddClientAsync subscribes to a device's receive characteristic.
 * PostAsync registers a waiter keyed by device id, writes the serialized message with a 0x01
 * prefix to the send characteristic, then awaits the waiter with a timeout and retries on each
 * attempt. OnReadCharacteristicValueUpdated strips the prefix, deserializes whole messages and
 * hands each one to a matching pending waiter. RemoveClientAsync unsubscribes and cancels every
 * waiter for that device.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using AlnoNo.Core.Ble;
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.Components;
using AlnoNo.Core.Logging;
using AlnoNo.Ble.Exceptions;

namespace AlnoNo.Ble
{
    /// <summary>
    /// Provides a BLE server implementation for an Amber device.
    /// </summary>
    public class AmberBleServer
    {
        /// <summary>
        /// Pairs a pending reply's completion source with the predicate that decides which incoming
        /// message completes it.
        /// </summary>
        private class Waiter
        {
            public TaskCompletionSource<BleMessage> Tcs { get; set; }
            public Func<BleMessage, bool> Matcher { get; set; }
        }

        private readonly BleMessageSerializer _messageSerializer;
        /// <summary>
        /// A single queue shared by all devices; each notification's payload, minus the identifier
        /// byte, is appended here before the serializer reads messages from it.
        /// </summary>
        private readonly BufferQueue _recvBufferQueue;
        private readonly ILogger _logger;

        /// <summary>
        /// Pending waiters per device id. TryNotifyWaiter replaces a bag instead of removing items
        /// from it, so both writers take a lock on this dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ConcurrentBag<Waiter>> _waiters;

        /// <summary>
        /// Constructs the AmberBleServer object.
        /// </summary>
        /// <param name="messageSerializer">The message serializer to be used to serializer/deserialize outgoing/incoming messages.</param>
        /// <param name="logManager">The log manager instance to use for logging.</param>
        public AmberBleServer(BleMessageSerializer messageSerializer, ILogManager logManager)
        {
            _messageSerializer = messageSerializer;
            _logger = logManager.GetLog();
            _recvBufferQueue = new BufferQueue();
            _waiters = new ConcurrentDictionary<Guid, ConcurrentBag<Waiter>>();
        }

        /// <summary>
        /// Add a new BLE device that will be managed by this server instance.
        /// </summary>
        /// <param name="device">The <see cref="BleDevice"/> instance that represents the remote device.</param>
        /// <returns>An awaitable <see cref="Task"/> instance.</returns>
        public async Task AddClientAsync(BleDevice device)
        {
            // If the device has no receive characteristic, nothing is subscribed, and PostAsync
            // calls to it can only end by timeout or cancellation.
            if (device.TryGetCharacteristic(device.ServiceConfiguration.RecvUuid, out var characteristic))
            {
                characteristic.ValueUpdated += OnReadCharacteristicValueUpdated;
                // The handler is attached before updates start, so the first notification is not
                // missed.
                await characteristic.StartUpdatesAsync();
            }
        }

        /// <summary>
        /// Remove a BLE device from management.
        /// </summary>
        /// <param name="device">The <see cref="BleDevice"/> instance that represents the remote device.</param>
        /// <returns>An awaitable <see cref="Task"/> instance.</returns>
        public async Task RemoveClientAsync(BleDevice device)
        {
            if (device.TryGetCharacteristic(device.ServiceConfiguration.RecvUuid, out var characteristic))
            {
                try
                {
                    // Errors while stopping updates are ignored, so the handler is still detached
                    // and the waiters are still cancelled when the device is already unreachable.
                    await characteristic.StopUpdatesAsync();
                }
                catch (Exception)
                {
                }

                characteristic.ValueUpdated -= OnReadCharacteristicValueUpdated;
            }

            // Cancelling a waiter makes the awaiting PostAsync see an OperationCanceledException
            // without the caller's token being set, so PostAsync treats it as a timeout and
            // retries.
            RemoveWaiters(device.Device.Id);
        }

        /// <summary>
        /// Sends a message and waits for a response.
        /// </summary>
        /// <typeparam name="TInMessage">Type of message to post</typeparam>
        /// <typeparam name="TOutMessage">Type of expected message reply</typeparam>
        /// <param name="device">The remote device.</param>
        /// <param name="message">The message to send.</param>
        /// <param name="matcher">A function that can be used to indicate whether the message is the expected reply or not.</param>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
        /// <param name="timeout">Timeout to wait for a response in milliseconds.</param>
        /// <param name="retryCount">Number of retries when no response is received in the specified timeout.</param>
        /// <returns>An awaitable <see cref="Task{TResult}"/> instance that provides the reply message as soon as received.</returns>
        public async Task<TOutMessage> PostAsync<TInMessage, TOutMessage>(BleDevice device, TInMessage message, Func<TInMessage, TOutMessage, bool> matcher = null, CancellationToken cancellationToken = default(CancellationToken), int timeout = 1000, int retryCount = 10)
            where TInMessage : BleMessage
            where TOutMessage : BleMessage
        {
            // When the device has no send characteristic, nothing is written and the default value
            // (null) is returned.
            if (device.TryGetCharacteristic(device.ServiceConfiguration.SendUuid, out var characteristic))
            {
                do
                {
                    // A new linked source is made for each attempt, so each try gets its own timer
                    // while the caller's token still ends all of them; a timeout of 0 or less sets
                    // no timer.
                    var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    if (timeout > 0)
                    {
                        cts.CancelAfter(timeout);
                    }
                    var tcs = new TaskCompletionSource<BleMessage>(cts.Token);
                    // The waiter is registered before the write, so a reply that arrives before
                    // WriteAsync returns still finds it.
                    AddWaiter(device.Device.Id, tcs, m =>
                    {
                        if (!(m is TOutMessage))
                        {
                            return false;
                        }

                        // Any error reply of the expected type completes the waiter whatever its
                        // command, so device errors surface below as AmberBleProtocolException.
                        if (m.IsError)
                        {
                            return true;
                        }

                        if (matcher != null)
                        {
                            return matcher(message, (TOutMessage)m);
                        }

                        // By default a reply matches when its Command equals the request's
                        // Command.
                        return message.Command == ((TOutMessage)m).Command;
                    });

                    // Cancellation from the timer or the caller cancels the completion source, so
                    // the await below throws OperationCanceledException.
                    var registration = cts.Token.Register(() =>
                    {
                        tcs.TrySetCanceled();
                    });
                    try
                    {
                        var serialized = _messageSerializer.Serialize(message);
                        var data = new byte[serialized.Length + 1];
                        // Frames the packet with identifier 0x01, the only identifier the receive
                        // handler accepts; a 5-byte serialized message becomes a 6-byte write.
                        data[0] = 0x01;
                        Buffer.BlockCopy(serialized, 0, data, 1, serialized.Length);

                        characteristic.WriteType = CharacteristicWriteType.WithResponse;
                        _logger.Info("PostAsync to device {0}:   ({1:x4}) {2}", device?.Device?.Name ?? "unknown", data.Length, BitConverter.ToString(data));
                        if (!await characteristic.WriteAsync(data))
                        {
                            throw new AmberBleWriteException("Write operation failed.");
                        }

                        var replyMessage = await tcs.Task.ConfigureAwait(false);
                        if (replyMessage.IsError)
                        {
                            throw new AmberBleProtocolException(replyMessage.ErrorCode);
                        }
                        return (TOutMessage)replyMessage;
                    }
                    catch (OperationCanceledException operationCanceledException)
                    {
                        // Cancellation requested by the caller propagates unchanged; only timeouts
                        // lead to a retry.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            throw;
                        }

                        // retryCount is the total number of attempts. With the default of 10, the
                        // tenth timeout decrements it to 0 and throws. A value of 1 or less gives
                        // a single attempt.
                        if (--retryCount <= 0)
                        {
                            _logger.Info("PostAsync Recv timeout - Abort ({0})", device?.Device?.Name ?? "unknown");
                            throw new AmberBleTimeoutException(operationCanceledException);
                        }

                        _logger.Info("PostAsync Recv timeout - Retry ({0})", device?.Device?.Name ?? "unknown");
                    }
                    catch (AmberBleWriteException)
                    {
                        throw;
                    }
                    catch (AmberBleException)
                    {
                        throw;
                    }
                    catch (Exception e)
                    {
                        // Other failures are classified by their message text: text containing
                        // "disconnected" becomes a disconnect exception, and anything else becomes
                        // a write failure.
                        if (e.Message.Contains("disconnected"))
                        {
                            throw new AmberBleDisconnectException(e);
                        }
                        throw new AmberBleWriteException("Write operation refused.");
                    }
                    finally
                    {
                        // Disposing the registration and source after each attempt stops that
                        // attempt's timer from touching anything afterwards.
                        registration.Dispose();
                        cts.Dispose();
                    }
                }
                while (true);
            }

            return default;
        }

        private void AddWaiter(Guid deviceId, TaskCompletionSource<BleMessage> tcs, Func<BleMessage, bool> matcher)
        {
            // Configure waiter.
            var waiter = new Waiter()
            {
                Matcher = matcher,
                Tcs = tcs
            };

            lock (_waiters)
            {
                // Creates a one-element bag for a device seen for the first time, otherwise
                // appends to its bag. The lock keeps this from racing with the bag swap in
                // TryNotifyWaiter, which would otherwise drop the new waiter.
                _waiters.AddOrUpdate(deviceId,
                    _ => { return new ConcurrentBag<Waiter>(new[] { waiter }); },
                    (_, bag) => { bag.Add(waiter); return bag; });
            }
        }

        private void RemoveWaiters(Guid deviceId)
        {
            // Removing the entry means later messages from this device find no waiters and are
            // logged as unrequested.
            if (_waiters.TryRemove(deviceId, out var waiters))
            {
                foreach (var waiter in waiters)
                {
                    waiter.Tcs.TrySetCanceled();
                }
            }
        }

        private void OnReadCharacteristicValueUpdated(object sender, CharacteristicUpdatedEventArgs e)
        {
            var characteristic = e.Characteristic;
            var value = characteristic.Value;
            // Empty notifications are ignored.
            if (value.Length > 0)
            {
                _logger.Info("Recv data from device {0}: ({1:x4}) {2}", characteristic?.Service?.Device?.Name ?? "unknown", value.Length, BitConverter.ToString(value));

                var identifier = value[0];
                switch (identifier)
                {
                    case 0x01:
                    {
                        // Skips the identifier byte; a 6-byte value enqueues 5 bytes.
                        _recvBufferQueue.Enqueue(value, 1, value.Length - 1);
                        // Each complete message the serializer produces is dispatched to the
                        // waiters of the device that sent the notification.
                        foreach (var message in _messageSerializer.Deserialize(_recvBufferQueue))
                        {
                            if (!TryNotifyWaiter(characteristic.Service.Device.Id, message))
                            {
                                _logger.Error("Message received without being requested.");
                            }
                        }

                        break;
                    }

                    default:
                    {
                        _logger.Error("Received packet with unknown identifier '{0:X2}'.", identifier);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Completes at most one waiter per message: the first pending, matching waiter found while
        /// enumerating the bag. Returns false when there is none.
        /// </summary>
        private bool TryNotifyWaiter(Guid deviceId, BleMessage message)
        {
            if (_waiters.TryGetValue(deviceId, out var waiters))
            {
                foreach (var waiter in waiters)
                {
                    // Waiters whose task is already completed, such as timed-out attempts, stay in
                    // the bag but are skipped here.
                    if (!waiter.Tcs.Task.IsCompleted && waiter.Matcher(message))
                    {
                        lock (_waiters)
                        {
                            // A ConcurrentBag cannot remove a specific item, so the bag is rebuilt
                            // without this waiter. The add factory throws if the device entry no
                            // longer exists.
                            _waiters.AddOrUpdate(deviceId,
                                _ => { throw new InvalidOperationException("No new bag!"); },
                                (_, bag) => { return new ConcurrentBag<Waiter>(bag.Except(new[] { waiter })); });
                        }

                        // TrySetResult does nothing if the task was cancelled in the meantime, so
                        // a late reply does not throw.
                        waiter.Tcs.TrySetResult(message);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
