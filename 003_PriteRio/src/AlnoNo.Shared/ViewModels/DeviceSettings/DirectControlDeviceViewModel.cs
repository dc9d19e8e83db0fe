/*
 * Runs a direct-control screen for a BLE time-switch device. Update builds the item list from the
 * settings handler's current status: a test toggle, channel 1, and channel 2 when the clock type
 * has more than one channel. It then connects in the background. While the view is shown, device
 * status changes are copied into the items unless a command is running. User actions edit the
 * handler's shared status object and send it through SafeExecuteCommandSetStatus, which counts
 * overlapping sends so IsExecuting stays true until all of them finish.
 */
using AlnoNo.Bindings;
using AlnoNo.ViewModels.Devices;
using AlnoNo.Ble;
using AlnoNo.Ble.Exceptions;
using AlnoNo.Services;
using AlnoNo.Services.View;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoNo.Core.Arp;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DirectControlDeviceViewModel : ViewModelBase
    {
        #region Fields


    
        private readonly II18NService _i18n;
        private readonly IDeviceExceptionHandlerService _deviceExceptionHandlerService;
        private readonly IViewService _viewService;
        private readonly AmberSettingsHandler _amberSettingsHandler;

        /// <summary>
        /// Number of SafeExecuteCommandSetStatus calls in flight. IsExecuting is cleared only when
        /// this returns to zero.
        /// </summary>
        private int _executionCommandCount;


        #endregion


        #region Constructors


        /// <summary>
        /// Creates Items up front so the collection exists before Update fills it; the public
        /// constructor chains here.
        /// </summary>
        private DirectControlDeviceViewModel()
        {
            Items = new ObservableRangeCollection<DirectControlDeviceItem>();
        }

        public DirectControlDeviceViewModel(AmberSettingsHandler amberSettingsHandler, II18NService i18n, IDeviceExceptionHandlerService deviceExceptionHandlerService, IViewService viewService)
            : this()
        {
            _amberSettingsHandler = amberSettingsHandler;
            _i18n = i18n;
            _deviceExceptionHandlerService = deviceExceptionHandlerService;
            _viewService = viewService;
            // Starts false so incoming status updates are applied immediately.
            IsExecuting = new ObservableObject<bool>(false);
        }

        #endregion


        #region Properties


        public DeviceItem Device { get; private set; }

        public ObservableRangeCollection<DirectControlDeviceItem> Items { get; set; }

        public ObservableObject<bool> IsConnected => _amberSettingsHandler.IsConnected;

        public ObservableObject<bool> IsExecuting { get; protected set; }



        /// <summary>
        /// These accessors rely on the order Update builds: test at index 0, channel 1 at 1, and
        /// channel 2 at 2 only when the clock has more than one channel.
        /// </summary>
        public DirectControlDeviceItem Test => Items[0];

        public DirectControlDeviceItem FunctionChannel1 => Items[1];

        public DirectControlDeviceItem FunctionChannel2 => Items.Count > 2 ? Items[2] : null;


        #endregion


        #region Methods


        public override void OnViewAppearing()
        {
            base.OnViewAppearing();

            // Subscribing here and unsubscribing in OnViewDisappearing limits status updates to
            // the time the view is shown.
            _amberSettingsHandler.DeviceStatus.ValueChanged += OnDeviceStatusValueChanged;
        }

        public override void OnViewDisappearing()
        {
            _amberSettingsHandler.DeviceStatus.ValueChanged -= OnDeviceStatusValueChanged;

            base.OnViewDisappearing();
        }

        /// <summary>
        /// With a device, rebuilds all items and connects with the second ConnectAsync argument
        /// false. With null, as Reconnect passes, it keeps the current items and device and
        /// connects again with that argument true.
        /// </summary>
        public void Update(DeviceItem deviceItem)
        {
            if (deviceItem != null)
            {
                Device = deviceItem;

                // A Bluetooth adapter maps to ARP_models. Any other device type id is cast to
                // ClockType by its numeric value.
                ClockType clockType = Core.Arp.ClockType.ARP_models;
                AmberDeviceType amberDeviceType = (AmberDeviceType)deviceItem.BleDevice.ServiceConfiguration.Id;
                if (amberDeviceType != AmberDeviceType.BluetoothAdapter)
                    clockType = (ClockType)(ushort)amberDeviceType;

                int count = clockType.GetClockChannelCount();

                // Before any status has arrived, a default AmberStatus seeds the item values.
                AmberStatus amberStatus = (_amberSettingsHandler.DeviceStatus.Value as AmberStatus) ?? new AmberStatus();

                // Both channel commands can execute only while the test item's value is false;
                // false is also the default when the value can't be read as bool.
                List<DirectControlDeviceItem> items = new List<DirectControlDeviceItem>() {
                    new DirectControlDeviceItem(_i18n)
                    {
                        Text = _i18n.Get("directcontrol_test"),
                        Value = new ObservableObject<object>(amberStatus.IsOneHourTestActive),
                        Command = new Command(OnToggleTest)
                    },
                    new DirectControlDeviceItem(_i18n)
                    {
                        Text = _i18n.Get("directcontrol_functionchannel1"),
                        Value = new ObservableObject<object>(amberStatus.ChannelOneStatusType),
                        Command = new Command(OnFunctionChannel1, () => !Test.GetValue<bool>(false))
                    }
                };

                if (count > 1)
                {
                    items.Add(new DirectControlDeviceItem(_i18n)
                    {
                        Text = _i18n.Get("directcontrol_functionchannel2"),
                        Value = new ObservableObject<object>(amberStatus.ChannelTwoStatusType),
                        Command = new Command(OnFunctionChannel2, () => !Test.GetValue<bool>(false))
                    });
                }

                // Swaps in the whole list at once, then applies enabled flags from the current
                // status. This step is skipped when there is no status yet.
                Items.ReplaceRange(items);

                UpdateEnabledState(_amberSettingsHandler?.DeviceStatus?.Value as AmberStatus);
            }

            // Device comes from this call or an earlier one, so nothing connects if Update has
            // never received a device.
            var bleDevice = Device?.BleDevice;
            if (bleDevice != null)
            {
                // Runs on the thread pool so Update returns without waiting for the connection.
                Task.Run(async () =>
                {
                    await _amberSettingsHandler.ConnectAsync(bleDevice, deviceItem == null);
                });
            }
        }

        public void Reconnect()
        {
            Update(null);
        }

        public void Disconnect()
        {
            Task.Run(async () =>
            {
                await _amberSettingsHandler.DisconnectAsync();
            });
        }

        private void OnDeviceStatusValueChanged(object sender, ValueChangedEventArgs<object> e)
        {
            // Skips status while a send is in progress, so values the user just chose are not
            // overwritten mid-command.
            if (IsExecuting.Value)
                return;

            if (e.NewValue is AmberStatus amberStatus)
            {
                Test?.Value?.SetValue(amberStatus.IsOneHourTestActive);
                FunctionChannel1?.Value?.SetValue(amberStatus.ChannelOneStatusType);
                FunctionChannel2?.Value?.SetValue(amberStatus.ChannelTwoStatusType);

                UpdateEnabledState(amberStatus);
            }
        }

        /// <summary>
        /// Copies the test item's current value into the object held by DeviceStatus.Value,
        /// changing it in place rather than a copy, and sends that object.
        /// </summary>
        private async void OnToggleTest()
        {
            AmberStatus amberStatus = _amberSettingsHandler.DeviceStatus.Value as AmberStatus;
            // With no status received yet, nothing is sent.
            if (amberStatus == null)
                return;
            amberStatus.IsOneHourTestActive = (bool)Test.Value.Value;

            await SafeExecuteCommandSetStatus(amberStatus);
        }

        private async void OnFunctionChannel1()
        {
            AmberChannelStatusType oldValue = FunctionChannel1.GetValue<AmberChannelStatusType>(AmberChannelStatusType.Auto);
            // The picker returns oldValue when cancelled, so the equality check below then skips
            // the send.
            AmberChannelStatusType value = await PickAndGetChannelStatusTypeAsync(_i18n.Get("directcontrol_functionchannel1"), oldValue);

            if (oldValue != value)
            {
                FunctionChannel1.Value.SetValue(value);

                AmberStatus amberStatus = _amberSettingsHandler.DeviceStatus.Value as AmberStatus;
                if (amberStatus == null)
                    return;
                amberStatus.ChannelOneStatusType = value;

                await SafeExecuteCommandSetStatus(amberStatus);
            }
        }

        private async void OnFunctionChannel2()
        {
            // Same flow as channel 1, but for the second channel. It is reachable only when the
            // channel 2 item exists.
            AmberChannelStatusType oldValue = FunctionChannel2.GetValue<AmberChannelStatusType>(AmberChannelStatusType.Auto);
            AmberChannelStatusType value = await PickAndGetChannelStatusTypeAsync(_i18n.Get("directcontrol_functionchannel2"), oldValue);

            if (oldValue != value)
            {
                FunctionChannel2.Value.SetValue(value);

                AmberStatus amberStatus = _amberSettingsHandler.DeviceStatus.Value as AmberStatus;
                if (amberStatus == null)
                    return;
                amberStatus.ChannelTwoStatusType = value;

                await SafeExecuteCommandSetStatus(amberStatus);
            }
        }

        /// <summary>
        /// Sends the status and refreshes the enabled flags on success. A disconnect is swallowed,
        /// and any other exception is shown as a dialog. The finally block always balances the
        /// counter increment.
        /// </summary>
        private async Task SafeExecuteCommandSetStatus(AmberStatus status)
        {
            try
            {
                _executionCommandCount++;
                IsExecuting.SetValue(true);
                await _amberSettingsHandler.ExecuteCommandSetStatusAsync(status);

                // Refreshes the flags so toggling the test disables or enables the channel items
                // right after a successful send.
                UpdateEnabledState(status);
            }
            catch (AmberBleDisconnectException)
            {
                // a lost connection is reported by the settings handler's error action
            }
            catch (Exception ex)
            {
                // The exception handler service turns the exception into a message, using
                // settings-specific i18n keys for timeout, unexpected and protocol errors.
                await _viewService.MessageAsync(new MessageViewModel()
                {
                    Message = _deviceExceptionHandlerService.GetErrorMessage(ex, new DeviceExceptionI18nKeys()
                    {
                        MessageProtocolTimeout = "message_settingstimeout",
                        MessageProtocolUnexpectedError = "message_settingsunexpectederror",
                        MessageProtocolError = "message_settingsprotocolerror",
                    }),
                    IsCancelable = true,
                    Title = _i18n.Get("error_title"),
                    NegativeButtonText = _i18n.Get("ok"),
                });
            }
            finally
            {
                _executionCommandCount--;

                // Example: two overlapping sends raise the count to 2. When the first ends, the
                // count is 1 and IsExecuting stays true. When the second ends, the count is 0 and
                // IsExecuting is set to false.
                if (_executionCommandCount == 0)
                    IsExecuting.SetValue(false);
            }
        }


        private async Task<AmberChannelStatusType> PickAndGetChannelStatusTypeAsync(string title, AmberChannelStatusType value)
        {
            ValuePickerViewModel vm = new ValuePickerViewModel()
            {
                Title = title
            };

            var items = new List<AmberChannelStatusType>() {
                AmberChannelStatusType.Auto,
                AmberChannelStatusType.ForceOn,
                AmberChannelStatusType.TwicePerCycle,
                AmberChannelStatusType._30MinutePerCycle
            };

            // Each label key is the enum name prefixed and lowercased, e.g. ForceOn gives
            // "directcontrol_forceon". The passed value is the preselected entry.
            vm.Add(String.Empty, items, value, v => _i18n.Get($"directcontrol_{v}".ToLowerInvariant()));

            IReadOnlyList<object> result = await _viewService.PickValueAsync(vm);
            // A null or empty result, as on cancel, returns the original value unchanged.
            return result != null && result.Count > 0 ? (AmberChannelStatusType)result[0] : value;
        }

        /// <summary>
        /// A null status leaves the current enabled flags as they are. Otherwise both channel items
        /// are enabled only while the one-hour test is off.
        /// </summary>
        private void UpdateEnabledState(AmberStatus status)
        {
            if (status == null)
                return;

            bool test = status.IsOneHourTestActive;
            FunctionChannel1?.IsEnabled?.SetValue(!test);
            FunctionChannel2?.IsEnabled?.SetValue(!test);
        }


        #endregion
    }
}
