/*
 * Keeps one connection to a BLE device and sends all device traffic through a single background
 * loop. The public Execute*Async methods put a command name, its value and a TaskCompletionSource
 * on a blocking queue, then return that source's task. ConnectAsync starts the loop after
 * connecting. The loop polls status (plus the extra byte when the device supports it) every 2 s
 * and date/time every 30 s. Between polls it waits up to 1 s for a queued command, runs it through
 * _amberBleServer and completes the caller's task. Observable values are set on the UI thread and
 * reset when the loop ends. A semaphore serializes connect and disconnect.
 */
using AlnoNo.Ble.Exceptions;
using AlnoNo.Ble.Messaging;
using AlnoNo.Bindings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Ble;
using static AlnoNo.Core.Components.Device;
using AlnoNo.Core.Logging;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AlnoNo.Ble
{
    public class AmberSettingsHandler : AmberDeviceController
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Single permit shared by ConnectAsync and the public DisconnectAsync, so the two never
        /// interleave. Callers wait at most 30 s; on timeout the call returns without doing
        /// anything.
        /// </summary>
        private readonly SemaphoreSlim _connectSync = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Assigned only after a connection attempt returns without throwing, and cleared in the
        /// disconnect finally block. The loop's posts and ClockType read it.
        /// </summary>
        private BleDevice _bleDevice;
        /// <summary>
        /// A new source is created for each connection. Its token goes to the connect call and to
        /// the loop, and cancelling it is how DisconnectAsync stops the loop.
        /// </summary>
        private CancellationTokenSource _connectCts;
        /// <summary>
        /// Starts as an already completed task, so the IsCompleted check in ConnectAsync passes and
        /// the await in DisconnectAsync returns at once before any connection exists.
        /// </summary>
        private Task _updateTask = Task.FromResult(0);

        /// <summary>
        /// Each entry holds the nameof of a private Set method and an argument array laid out as
        /// [value, TaskCompletionSource]. The collection is unbounded, so adding never blocks the
        /// caller.
        /// </summary>
        private readonly BlockingCollection<(string Command, object[] Args)> _commandQueue = new BlockingCollection<(string Command, object[] Args)>();

        /// <summary>
        /// Provide the <see cref="Action"/> used to provide error informations to the application layer.
        /// </summary>
        public Action<Exception, bool> ErrorAction { get; set; }

        /// <summary>
        /// Indicates whether the handler is connected to the current amber BLE device.
        /// Default is <c>false</c>.
        /// </summary>
        public readonly ObservableObject<bool> IsConnected = new ObservableObject<bool>(false);

        /// <summary>
        /// Provides the current <see cref="AmberStatus"/> of the connected amber BLE device.
        /// </summary>
        public readonly ObservableObject<object> DeviceStatus = new ObservableObject<object>(null);

        /// <summary>
        /// Provides the current <see cref="DateTime"/> of the connected amber BLE device.
        /// </summary>
        public readonly ObservableObject<object> DeviceDateTime = new ObservableObject<object>(null);

        /// <summary>
        /// Provides the current extended function <see cref="byte"/>.
        /// </summary>
        public readonly ObservableObject<object> DeviceExtendedFunction = new ObservableObject<object>(null);

        /// <summary>
        /// Gets the currently connected calberix <see cref="BleDevice"/>.
        /// </summary>
        /// <returns>Returns the currently connected calberix <see cref="BleDevice"/>.</returns>
        public BleDevice CurrentBleDevice => _bleDevice;

        /// <summary>
        /// Gets the connected <see cref="ClockType"/>.
        /// </summary>
        public ClockType ClockType => (ClockType)(UInt16)(_bleDevice?.ServiceConfiguration?.Id ?? 0x0000);

        /// <summary>
        /// Gets if the currently connected device has extaned function.
        /// </summary>
        public bool DeviceCanExtendedFunction => DeviceExtendedFunctionType != ExtendedFunctionType.None;

        /// <summary>
        /// The server is handed to the base class; this class reaches it through _amberBleServer.
        /// </summary>
        public AmberSettingsHandler(AmberBleServer amberBleServer, ILogManager logManager) : base(amberBleServer)
        {
            _logger = logManager.GetLog("D:\\work\\Calberix\\xAlnoNo\\src\\PriteRio\\Shared\\Ble\\AmberSettingsHandler.cs");
        }

        #region methods

        /// <summary>
        /// Gets the extended function type of the currently connected device.
        /// </summary>
        public ExtendedFunctionType DeviceExtendedFunctionType => ClockType.GetExtendedFunctionType();

        /// <summary>
        /// Disconnects from the currently connected amber BLE device.
        /// </summary>
        /// <returns>Returns a new <see cref="Task"/>.</returns>
        public async Task DisconnectAsync()
        {
            // Passes true so the semaphore is taken here. The private overload with false is meant
            // for callers that already hold it.
            await DisconnectAsync(true);
        }

        /// <summary>
        /// Disconnects from the currently connected amber BLE device.
        /// </summary>
        /// <returns>Returns a new <see cref="Task"/>.</returns>
        private async Task DisconnectAsync(Boolean sync)
        {
            // With sync false the wait is skipped, because ConnectAsync already holds the permit
            // and SemaphoreSlim is not reentrant. If the 30 s wait times out, nothing is cleared
            // and the queue is not drained.
            if (!sync || await _connectSync.WaitAsync(30000))
            {
                try
                {
                    // With no device stored, only the finally block runs: it still clears the
                    // fields and cancels queued commands.
                    if (_bleDevice is object)
                    {
                        // Cancelling makes the loop's TryTake or its current post throw
                        // OperationCanceledException. The loop swallows that exception and exits
                        // through its finally block.
                        _connectCts?.Cancel();
                        try
                        {
                            // Waiting for the loop means its last post has finished and its
                            // observable reset has been queued before the client is removed. The
                            // loop handles its own other errors, so only cancellation needs
                            // catching here.
                            await _updateTask;
                        }
                        catch (OperationCanceledException) { }

                        // The device is unregistered from the server before its link is closed.
                        await _amberBleServer?.RemoveClientAsync(_bleDevice);

                        await _bleDevice.DisconnectAsync();
                        // The state logged on the next line is read after a fixed 1 s pause.
                        await Task.Delay(1000);
                        // DeviceState.Limited is logged as a fallback when the device or its
                        // underlying Device is null.
                        _logger.Info("DisconnectAsync state {0}", _bleDevice?.Device?.State ?? DeviceState.Limited);
                    }
                    // Returning from the try block still runs the finally block below.
                    return;
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the finally block still clears the handler's
                    // state, so it ends up disconnected either way.
                    _logger.Info("DisconnectAsync exception {0}", ex.ToString());
                }
                finally
                {
                    _connectCts?.Dispose();
                    _connectCts = null;
                    _bleDevice = null;

                    // Every command still queued gets its TaskCompletionSource cancelled, so
                    // callers awaiting an Execute*Async task are released. The source sits at
                    // Args[1] because ExecuteCommand receives (value, tcs). It is cast to dynamic
                    // because its result type differs per command.
                    while (_commandQueue.Count > 0)
                    {
                        if (_commandQueue.TryTake(out (string Command, object[] Args) command))
                        {
                            ((dynamic)command.Args[1]).TrySetCanceled();
                        }
                    }

                    // The permit is released only when this call acquired it.
                    if (sync)
                    {
                        _connectSync.Release();
                    }
                }
            }
        }

        /// <summary>
        /// Connects to the provided amber BLE device.
        /// </summary>
        /// <param name="bleDevice"></param>
        /// <returns>Returns a new <see cref="Task"/>.</returns>
        public async Task ConnectAsync(BleDevice bleDevice, Boolean isReconnecting = false)
        {
            // On a 30 s timeout the method returns without connecting and without reporting
            // anything to ErrorAction.
            if (await _connectSync.WaitAsync(30000))
            {
                try
                {
                    // Connecting to a different device first tears down the current one, passing
                    // false because the permit is already held. Calling again with the same device
                    // skips the disconnect.
                    if (bleDevice != _bleDevice && _bleDevice is object)
                    {
                        await DisconnectAsync(false);
                    }

                    // If the loop from an earlier connection is still running, the method returns
                    // without connecting again. After a disconnect the task has been awaited, so
                    // it is complete.
                    if (!(_updateTask?.IsCompleted ?? true)) return;

                    _connectCts = new CancellationTokenSource();
                    // A reconnect makes a single attempt and a fresh connect makes six. Both pass
                    // 20000 ms and this connection's token.
                    int maxTryConnect = isReconnecting ? 1 : 6;
                    DeviceState state = await bleDevice.ConnectWithTimeoutAsync(20000, maxTryConnect, _connectCts.Token, false);
                    // The returned state is only logged. The device is stored and registered
                    // whatever state comes back, so only an exception stops the connection from
                    // going ahead.
                    _logger.Info("ConnectAsync state {0}", state);

                    _bleDevice = bleDevice;
                    // Registering with the server is what lets the later PostAsync calls reach
                    // this device.
                    await _amberBleServer.AddClientAsync(_bleDevice);

                    // The loop runs on the thread pool with the token of this connection.
                    _updateTask = Task.Run(() => RunCommandProcessorTask(_connectCts.Token));
                }
                catch (Exception ex)
                {
                    // Connection errors are logged and passed to ErrorAction on the UI thread with
                    // false, the same flag the loop passes as hasConnected.
                    _logger.Info("ConnectAsync exception {0}", ex);

                    // The delegate is copied once, so the null check and the later invoke on the
                    // UI thread use the same instance.
                    var action = ErrorAction;
                    if (action is object)
                    {
                        RunOnUIThread.Invoke(() =>
                        {
                            action.Invoke(ex, false);
                        });
                    }
                }
                finally
                {
                    _connectSync.Release();
                }
            }
        }

        /// <summary>
        /// Executes the SetStatus command with the given <see cref="AmberStatus"/> parameter.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{AmberStatus}"/>.</returns>
        public Task<AmberStatus> ExecuteCommandSetStatusAsync(AmberStatus status, CancellationToken cancellationToken = default)
        {
            // The token is stored only as the task's AsyncState. Cancellation comes from the
            // registration on the next line, which does nothing for the default token. A cancelled
            // request stays in the queue and is still processed by the loop.
            TaskCompletionSource<AmberStatus> tcs = new TaskCompletionSource<AmberStatus>(cancellationToken);
            cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            // The loop matches on the command name; the value goes to Args[0] and the source to
            // Args[1]. The same layout is used by the four methods below.
            ExecuteCommand(nameof(SetStatusAsync), status, tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Executes the SetExtra command with the given <see cref="byte"/> parameter.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{byte}"/>.</returns>
        public Task<byte> ExecuteCommandSetExtraAsync(byte extraByte, CancellationToken cancellationToken = default)
        {
            TaskCompletionSource<byte> tcs = new TaskCompletionSource<byte>(cancellationToken);
            cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            // The task's result is the byte SetExtraAsync returns, the response's ErrorCode, or 0
            // when there is no response.
            ExecuteCommand(nameof(SetExtraAsync), extraByte, tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Executes the SetName command with the given <see cref="string"/> parameter.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{bool}"/>.</returns>
        public Task<bool> ExecuteCommandSetNameAsync(string newName, CancellationToken cancellationToken = default)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(cancellationToken);
            cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            // The result is whether the name characteristic write succeeded. Validation failures
            // in SetNameAsync reach the caller as exceptions on this task.
            ExecuteCommand(nameof(SetNameAsync), newName, tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Executes the SetPass command with the given <see cref="byte"/> array parameter.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{bool}"/>.</returns>
        public Task<bool> ExecuteCommandSetPassAsync(byte[] pass, CancellationToken cancellationToken = default)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(cancellationToken);
            cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            // The result is whether the password characteristic write succeeded. Validation
            // failures in SetPassAsync reach the caller as exceptions on this task.
            ExecuteCommand(nameof(SetPassAsync), pass, tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Executes the SetDateTime command with the given <see cref="DateTime"/> parameter.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{DateTime}"/>.</returns>
        public Task<DateTime?> ExecuteCommandSetDateTimeAsync(DateTime dateTime, CancellationToken cancellationToken = default)
        {
            TaskCompletionSource<DateTime?> tcs = new TaskCompletionSource<DateTime?>(cancellationToken);
            cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            // The result is the requested time when the device answers with status code 0, and
            // null otherwise.
            ExecuteCommand(nameof(SetDateTimeAsync), dateTime, tcs);
            return tcs.Task;
        }

        #endregion

        #region helpers

        /// <summary>
        /// Executes the given command.
        /// </summary>
        private void ExecuteCommand(string command, params object[] args)
        {
            // With no loop running, an entry waits until a connection starts the loop or a
            // disconnect cancels it.
            _commandQueue.Add((command, args));
        }

        /// <summary>
        /// Task that runs the command processor, to process all given and queued commands.
        /// </summary>
        /// <returns>Returns a new <see cref="Task"/>.</returns>
        private async Task RunCommandProcessorTask(CancellationToken cancellationToken)
        {
            // A null stopwatch means that poll has not run yet; the ?? defaults below make that
            // count as due.
            Stopwatch statusStopwatch = null;
            Stopwatch dateTimeStopwatch = null;
            // Set after the first successful status read. It decides whether a failed status poll
            // ends the loop, and it is passed to ErrorAction.
            Boolean hasConnected = false;
            // Counts consecutive failed status polls and is reset to 0 by a successful one.
            // Date/time failures and command failures do not count.
            int errorCount = 0;

            try
            {
                // A token cancelled before start goes straight to the finally block, which resets
                // the observables.
                cancellationToken.ThrowIfCancellationRequested();

                do
                {
                    // Five consecutive failed polls after the first success end the loop with a
                    // timeout exception, which is reported with hasConnected true. Because polls
                    // are at least 2 s apart, this takes roughly 10 s or more.
                    if (errorCount >= 5)
                    {
                        throw new AmberBleTimeoutException(null);
                    }

                    // Due when no status poll has run yet (null → 2000) or at least 2000 ms have
                    // passed since the last one.
                    if ((statusStopwatch?.ElapsedMilliseconds ?? 2000) >= 2000)
                    {
                        try
                        {
                            AmberStatus status = await GetStatusAsync(cancellationToken);
                            // Reaching this line means the device answered at least once, so from
                            // now on status failures are counted instead of ending the loop.
                            hasConnected = true;

                            /*** Begin Main Thread ***/
                            RunOnUIThread.Invoke(() =>
                            {
                                DeviceStatus.SetValue(status);
                                IsConnected.SetValue(true);
                            });
                            /*** End Main Thread ***/

                            if (DeviceCanExtendedFunction)
                            {
                                byte extraByte = await GetExtraAsync(cancellationToken);

                                /*** Begin Main Thread ***/
                                RunOnUIThread.Invoke(() =>
                                {
                                    DeviceExtendedFunction.SetValue(extraByte);
                                });
                                /*** End Main Thread ***/
                            }

                            // Reached only when the status read succeeds and, if supported, the
                            // extra read succeeds too; a failed extra read also counts as an
                            // error.
                            errorCount = 0;
                        }
                        catch (AmberBleDisconnectException)
                        {
                            // A disconnect exception ends the loop whether or not the device has
                            // answered before.
                            throw;
                        }
                        catch (Exception)
                        {
                            // Before the first success, any failure ends the loop at once, which
                            // reports it with hasConnected false.
                            if (!hasConnected)
                            {
                                throw;
                            }
                            errorCount++;
                        }

                        if (statusStopwatch is null)
                        {
                            statusStopwatch = new Stopwatch();
                        }
                        // Restarted after every attempt, successful or not, so the next status
                        // poll comes about 2 s later.
                        statusStopwatch.Restart();
                    }
                    else if ((dateTimeStopwatch?.ElapsedMilliseconds ?? 30000) >= 30000)
                    {
                        try
                        {
                            DateTime? dateTime = await GetDateTimeAsync(cancellationToken);

                            /*** Begin Main Thread ***/
                            RunOnUIThread.Invoke(() =>
                            {
                                DeviceDateTime.SetValue(dateTime);
                            });
                            /*** End Main Thread ***/
                        }
                        catch (Exception) { }

                        if (dateTimeStopwatch is null)
                        {
                            dateTimeStopwatch = new Stopwatch();
                        }
                        dateTimeStopwatch.Restart();
                    }

                    // Waits at most 1000 ms, so polls are checked again at least once a second
                    // when no commands arrive. A cancelled token makes this throw
                    // OperationCanceledException, which ends the loop without a report.
                    if (!_commandQueue.TryTake(out (string Command, object[] Args) command, 1000, cancellationToken))
                    {
                        continue;
                    }

                    // There is no default case, so a name other than these five is taken from the
                    // queue and its arguments are left untouched.
                    switch (command.Command)
                    {
                        case nameof(SetStatusAsync):
                            {
                                // Each case finds its source by type rather than by position; the
                                // SetName and SetPass cases both look for
                                // TaskCompletionSource<bool>.
                                var tcs = command.Args.FirstOrDefault(arg => arg is TaskCompletionSource<AmberStatus>) as TaskCompletionSource<AmberStatus>;
                                try
                                {
                                    AmberStatus result = await SetStatusAsync(command.Args[0] as AmberStatus, cancellationToken);
                                    tcs?.SetResult(result);
                                }
                                catch (Exception ex)
                                {
                                    // A command failure goes only to the caller's task. It leaves
                                    // errorCount unchanged and the loop continues, even for a
                                    // cancellation or disconnect exception raised here.
                                    tcs?.TrySetException(ex);
                                }
                            }
                            break;
                        case nameof(SetExtraAsync):
                            {
                                var tcs = command.Args.FirstOrDefault(arg => arg is TaskCompletionSource<byte>) as TaskCompletionSource<byte>;
                                try
                                {
                                    // Args[0] is unboxed directly to byte, matching the byte
                                    // passed by ExecuteCommandSetExtraAsync.
                                    byte result = await SetExtraAsync((byte)command.Args[0], cancellationToken);
                                    tcs?.SetResult(result);
                                }
                                catch (Exception ex)
                                {
                                    tcs?.TrySetException(ex);
                                }
                            }
                            break;
                        case nameof(SetNameAsync):
                            {
                                var tcs = command.Args.FirstOrDefault(arg => arg is TaskCompletionSource<bool>) as TaskCompletionSource<bool>;
                                try
                                {
                                    Boolean result = await SetNameAsync(command.Args[0] as string, cancellationToken);
                                    tcs?.SetResult(result);
                                }
                                catch (Exception ex)
                                {
                                    tcs?.TrySetException(ex);
                                }
                            }
                            break;
                        case nameof(SetPassAsync):
                            {
                                var tcs = command.Args.FirstOrDefault(arg => arg is TaskCompletionSource<bool>) as TaskCompletionSource<bool>;
                                try
                                {
                                    Boolean result = await SetPassAsync(command.Args[0] as byte[], cancellationToken);
                                    tcs?.SetResult(result);
                                }
                                catch (Exception ex)
                                {
                                    tcs?.TrySetException(ex);
                                }
                            }
                            break;
                        case nameof(SetDateTimeAsync):
                            {
                                var tcs = command.Args.FirstOrDefault(arg => arg is TaskCompletionSource<DateTime?>) as TaskCompletionSource<DateTime?>;
                                try
                                {
                                    // The (DateTime) unbox matches the DateTime passed by
                                    // ExecuteCommandSetDateTimeAsync.
                                    DateTime? dateTime = await SetDateTimeAsync((DateTime)command.Args[0], cancellationToken);
                                    // After a set, DeviceDateTime is updated on the UI thread with
                                    // the result, which is null when the device rejected the time.
                                    tcs?.TrySetResult(dateTime);

                                    /*** Begin Main Thread ***/
                                    RunOnUIThread.Invoke(() =>
                                    {
                                        DeviceDateTime.SetValue(dateTime);
                                    });
                                    /*** End Main Thread ***/
                                }
                                catch (Exception ex)
                                {
                                    tcs?.TrySetException(ex);
                                }
                            }
                            break;
                    }
                } while (true);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Other endings (five failed polls, a disconnect, or a failure before the first
                // status) go to ErrorAction with hasConnected, which tells whether the device had
                // answered.
                var action = ErrorAction;
                if (action is object)
                {
                    RunOnUIThread.Invoke(() =>
                    {
                        action.Invoke(ex, hasConnected);
                    });
                }
            }
            finally
            {
                // Runs for every way the loop ends. DeviceExtendedFunction is not reset here and
                // keeps its last value.
                statusStopwatch?.Stop();
                dateTimeStopwatch?.Stop();

                /*** Begin Main Thread ***/
                RunOnUIThread.Invoke(() =>
                {
                    IsConnected.SetValue(false);
                    DeviceStatus.SetValue(null);
                    DeviceDateTime.SetValue(null);
                });
                /*** End Main Thread ***/
            }
        }

        /// <summary>
        /// Gets the current <see cref="AmberStatus"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{AmberStatus}"/>.</returns>
        private async Task<AmberStatus> GetStatusAsync(CancellationToken cancellationToken)
        {
            // The response fields are copied one by one into a new AmberStatus, so callers never
            // see the message type.
            GetStatusResponseMessage getStatusResponseMessage = await _amberBleServer.PostAsync<GetStatusRequestMessage, GetStatusResponseMessage>(_bleDevice, new GetStatusRequestMessage(), null, cancellationToken, 1000, 10);
            return new AmberStatus
            {
                ChannelOneStatusType = getStatusResponseMessage.ChannelOneStatusType,
                ChannelTwoStatusType = getStatusResponseMessage.ChannelTwoStatusType,
                ErrorCode = getStatusResponseMessage.ErrorCode,
                IsError = getStatusResponseMessage.IsError,
                IsOneHourTestActive = getStatusResponseMessage.IsOneHourTestActive
            };
        }

        /// <summary>
        /// Gets the current <see cref="DateTime"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{DateTime}"/>.</returns>
        private async Task<DateTime?> GetDateTimeAsync(CancellationToken cancellationToken)
        {
            GetTimeDateResponseMessage getTimeDateResponseMessage = await _amberBleServer.PostAsync<GetTimeDateRequestMessage, GetTimeDateResponseMessage>(_bleDevice, new GetTimeDateRequestMessage(), null, cancellationToken, 1000, 1);
            // A null response gives null.
            return getTimeDateResponseMessage?.DateTime;
        }

        /// <summary>
        /// Gets the current extra <see cref="byte"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{byte}"/>.</returns>
        private async Task<byte> GetExtraAsync(CancellationToken cancellationToken)
        {
            GetExtraResponseMessage getExtraResponseMessage = await _amberBleServer.PostAsync<GetExtraRequestMessage, GetExtraResponseMessage>(_bleDevice, new GetExtraRequestMessage(), null, cancellationToken, 1000, 10);
            return getExtraResponseMessage.ExtraByte;
        }

        /// <summary>
        /// Changes the <see cref="AmberStatus"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{AmberStatus}"/>.</returns>
        private async Task<AmberStatus> SetStatusAsync(AmberStatus status, CancellationToken cancellationToken)
        {
            // Only IsOneHourTestActive and the two channel types are sent; ErrorCode and IsError
            // of the argument are not used. The returned status is built from the device's reply.
            SetStatusResponseMessage setStatusResponseMessage = await _amberBleServer.PostAsync<SetStatusRequestMessage, SetStatusResponseMessage>(_bleDevice, new SetStatusRequestMessage(status.IsOneHourTestActive, status.ChannelOneStatusType, status.ChannelTwoStatusType), null, cancellationToken, 1000, 1);
            return new AmberStatus
            {
                ChannelOneStatusType = setStatusResponseMessage.ChannelOneStatusType,
                ChannelTwoStatusType = setStatusResponseMessage.ChannelTwoStatusType,
                ErrorCode = setStatusResponseMessage.ErrorCode,
                IsError = setStatusResponseMessage.IsError,
                IsOneHourTestActive = setStatusResponseMessage.IsOneHourTestActive
            };
        }

        /// <summary>
        /// Changes the <see cref="DateTime"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{DateTime}"/>.</returns>
        private async Task<DateTime?> SetDateTimeAsync(DateTime dateTime, CancellationToken cancellationToken)
        {
            SetTimeDateResponseMessage setTimeDateResponseMessage = await _amberBleServer.PostAsync<SetTimeDateRequestMessage, SetTimeDateResponseMessage>(_bleDevice, new SetTimeDateRequestMessage(dateTime), null, cancellationToken, 1000, 1);
            // A missing response counts as status 1. For example, status 0 returns the requested
            // time, while 1 or no response returns null.
            return (setTimeDateResponseMessage?.StatusCode ?? 1) == 0 ? dateTime : null;
        }

        /// <summary>
        /// Changes the current extra <see cref="byte"/>.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{byte}"/>.</returns>
        private async Task<byte> SetExtraAsync(byte extraByte, CancellationToken cancellationToken)
        {
            SetExtraResponseMessage setExtraResponseMessage = await _amberBleServer.PostAsync<SetExtraRequestMessage, SetExtraResponseMessage>(_bleDevice, new SetExtraRequestMessage(extraByte), null, cancellationToken, 1000, 1);
            // Returns the response's ErrorCode, or 0 when there is no response.
            return setExtraResponseMessage?.ErrorCode ?? 0;
        }

        /// <summary>
        /// Changes the current name of the connected amber BLE device.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{Boolean}"/>.</returns>
        private async Task<Boolean> SetNameAsync(String name, CancellationToken cancellationToken)
        {
            // Compares with true so that both false and null reject the change.
            if (_bleDevice.CanChangeName != true)
            {
                throw new AmberBleException("Unsupported feature: Name change.");
            }

            if (name is null)
            {
                throw new AmberBleException("Invalid device name parameter.");
            }

            // Shorter names are padded with spaces to 8 characters, e.g. "Lamp" becomes "Lamp
            // ". Longer names are not cut.
            if (name.Length < 8)
            {
                name = name.PadRight(8, ' ');
            }

            byte[] data = Encoding.UTF8.GetBytes(name);
            // The limit applies to UTF-8 bytes, not characters. "Küche" is padded to 8 characters
            // but encodes to 9 bytes because ü takes two, so it is rejected.
            if (data.Length > 8)
            {
                throw new AmberBleException("New device name too long.");
            }

            // A missing or non-writable characteristic returns false instead of throwing.
            if (_bleDevice.TryGetCharacteristic(BleDevice.DeviceNameUuid, out ICharacteristic characteristic))
            {
                if (characteristic.CanWrite)
                {
                    return await characteristic.WriteAsync(data, cancellationToken);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Changes the current password of the connected amber BLE device.
        /// </summary>
        /// <returns>Returns a new <see cref="Task{Boolean}"/>.</returns>
        private async Task<Boolean> SetPassAsync(byte[] pass, CancellationToken cancellationToken)
        {
            // Compares with true so that both false and null reject the change.
            if (_bleDevice.CanChangePassword != true)
            {
                throw new AmberBleException("Unsupported feature: Password change.");
            }

            if (pass is null)
            {
                throw new AmberBleException("Invalid password parameter.");
            }

            // Requires exactly six bytes, each an ASCII digit '0'–'9'. The bytes for "123456"
            // pass, while "12345" or "12345a" throw.
            if (pass.Length != 6 || !pass.All(d => d >= 0x30 && d <= 0x39))
            {
                throw new AmberBleException("New password musst contain 6 digits.");
            }

            if (_bleDevice.TryGetCharacteristic(BleDevice.PasswordUuid, out ICharacteristic characteristic))
            {
                if (characteristic.CanWrite)
                {
                    // The validated bytes are written unchanged.
                    return await characteristic.WriteAsync(pass, cancellationToken);
                }
                return false;
            }
            return false;
        }

        #endregion

    }
}
