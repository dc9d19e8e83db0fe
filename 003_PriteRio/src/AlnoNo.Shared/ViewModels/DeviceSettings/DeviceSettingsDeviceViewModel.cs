/*
 * Drives the settings page for one device. Update builds the setting items from the device type
 * and binds them to observables owned by the settings handler. It then connects in the background
 * and enables name and password editing according to the device's capabilities. Each item's
 * command opens a dialog, sends the chosen value through the handler and routes failures to
 * OnError. Connection errors reported by the handler arrive in OnDeviceErrorAction, which either
 * retries once through Reconnect or disconnects, reports the error and closes the page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlnoNo.Ble;
using AlnoNo.Ble.Exceptions;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Ble;
using AlnoNo.Core.Components;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels.Devices;
using AlnoNo.Views;
using Command = AlnoNo.ViewModels.Command;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DeviceSettingsDeviceViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly II18NService _i18n;
        private readonly IDeviceExceptionHandlerService _deviceExceptionHandlerService;
        private readonly IViewService _viewService;
        private readonly IBleService _bleService;

        private readonly AmberSettingsHandler _amberSettingsHandler;
        private readonly ChainValidator _chainValidator;
        /// <summary>
        /// Allows one automatic reconnect per Update with a device: it is set there and cleared
        /// when the timeout retry is used.
        /// </summary>
        private bool _tryReconnect;

        /// <summary>
        /// While true, every connection error takes the disconnect, report and close path in
        /// OnDeviceErrorAction, bypassing the timeout retry and unbinding branches.
        /// </summary>
        public bool ShouldIgnoreConnectionStateOnError = true;

        /// <summary>
        /// Creates only the item collection; the public constructor chains here before storing its
        /// services.
        /// </summary>
        private DeviceSettingsDeviceViewModel()
        {
            Items = new ObservableRangeCollection<DeviceSettingsDeviceItem>();
        }

        public DeviceSettingsDeviceViewModel(AmberSettingsHandler amberSettingsHandler, ChainValidator chainValidator, IBleService bleService, INavigationService navigationService, II18NService i18n, IDeviceExceptionHandlerService deviceExceptionHandlerService, IViewService viewService)
            : this()
        {
            _amberSettingsHandler = amberSettingsHandler;
            _chainValidator = chainValidator;
            _bleService = bleService;
            _navigationService = navigationService;
            _i18n = i18n;
            _deviceExceptionHandlerService = deviceExceptionHandlerService;
            _viewService = viewService;
        }

        /// <summary>
        /// Identifies this page instance when asking the navigation service to close it.
        /// </summary>
        public Guid NavigationUid { get; set; }

        public DeviceItem Device { get; private set; }

        /// <summary>
        /// Picker supplied by the view for a custom date and time; when it is null,
        /// OnChangeDateTime sends the current local time without asking.
        /// </summary>
        public Func<string, Task<DateTime?>> SelectDateTimeAction { get; set; }
        public Action OnNameUpdatedAction { get; set; }
        public Action<BleDevice> OnUnboundDevice { get; set; }

        // Properties

        public ObservableRangeCollection<DeviceSettingsDeviceItem> Items { get; set; }

        public ObservableObject<bool> IsConnected => _amberSettingsHandler.IsConnected;

        public DeviceSettingsDeviceStatusItem Function { get; protected set; }
        public DeviceSettingsDeviceExtendedFunctionItem ExtendedFunction { get; protected set; }
        public DeviceSettingsDeviceTimeDateItem CurrentDateTime { get; protected set; }
        public DeviceSettingsDeviceItem Name { get; protected set; }
        public DeviceSettingsDeviceItem Description { get; protected set; }
        public DeviceSettingsDeviceItem Password { get; protected set; }

        public void NavigateToDirectControl()
        {
            _navigationService.NavigateTo<IDirectControlDeviceView>(NavigationId.DirectControlDevice, (view) =>
            {
                view.ViewModel.Update(Device);
            }, null);
        }

        /// <summary>
        /// Passing null skips rebuilding the items and only reconnects the stored Device; Reconnect
        /// relies on this.
        /// </summary>
        public void Update(DeviceItem deviceItem)
        {
            if (deviceItem != null)
            {
                _tryReconnect = true;
                Device = deviceItem;
                var clockType = ClockType.None;
                // The service configuration id is read as a device type. Every type except the
                // adapter is reused as a clock type by its numeric value, while the adapter keeps
                // ClockType.None.
                var amberDeviceType = (AmberDeviceType)deviceItem.BleDevice.ServiceConfiguration.Id;

                if (amberDeviceType != AmberDeviceType.BluetoothAdapter)
                {
                    clockType = (ClockType)(ushort)amberDeviceType;
                }

                // The clock type fixes how many channel lines the status item prints and whether
                // an extended function item is built.
                var channelCount = clockType.GetClockChannelCount();
                var extendedFunctionType = clockType.GetExtendedFunctionType();

                Function = new DeviceSettingsDeviceStatusItem(_i18n, channelCount)
                {
                    Text = _i18n.Get("devicesettings_function"),
                    Value = _amberSettingsHandler.DeviceStatus,
                };

                if (extendedFunctionType != ExtendedFunctionType.None)
                {
                    ExtendedFunction = new DeviceSettingsDeviceExtendedFunctionItem(_i18n, _viewService, extendedFunctionType)
                    {
                        Value = _amberSettingsHandler.DeviceExtendedFunction,
                        Command = new Command(OnChangeExtendedFunction)
                    };
                }

                CurrentDateTime = new DeviceSettingsDeviceTimeDateItem(_i18n)
                {
                    Text = _i18n.Get("devicesettings_datetime"),
                    Value = _amberSettingsHandler.DeviceDateTime,
                    Command = new Command(OnChangeDateTime),
                };

                Name = new DeviceSettingsDeviceItem(_i18n)
                {
                    Text = _i18n.Get("devicesettings_name"),
                    Value = new ObservableObject<object>(Device?.Name),
                    Command = new Command(OnChangeName)
                };

                Password = new DeviceSettingsDeviceItem(_i18n)
                {
                    Text = _i18n.Get("devicesettings_password"),
                    Value = new ObservableObject<object>(null),
                    Command = new Command(OnChangePassword)
                };

                // Null entries are filtered out before the list is replaced in one range
                // operation.
                var items = new DeviceSettingsDeviceItem[] { Function, ExtendedFunction, CurrentDateTime, Name, Description, Password }.Where((item) => item != null);
                Items.ReplaceRange(items);
            }

            var bleDevice = Device?.BleDevice;
            if (bleDevice != null)
            {
                // The error callback is attached before connecting, so failures during the connect
                // reach OnDeviceErrorAction.
                _amberSettingsHandler.ErrorAction = OnDeviceErrorAction;
                Task.Run(async () =>
                {
                    // The second argument is true only on a reconnect, that is, when Update was
                    // called with null.
                    await _amberSettingsHandler.ConnectAsync(bleDevice, deviceItem == null);
                    // The capability flags are applied after the connect finishes, and on the UI
                    // thread because they change bound values.
                    AlnoNo.Core.Components.Device.RunOnUIThread(() =>
                    {
                        Name?.IsEnabled?.SetValue(bleDevice.CanChangeName);
                        Password?.IsEnabled?.SetValue(bleDevice.CanChangePassword);
                    });
                });
            }
        }

        public void Reconnect()
        {
            Update(null);
        }

        public void Disconnect()
        {
            Task.Run(async () => await _amberSettingsHandler.DisconnectAsync());
        }

        private async void OnChangeExtendedFunction()
        {
            var extendedFunction = await ExtendedFunction?.SelectExtendedFunction();
            // A null selection means nothing is sent to the device.
            if (extendedFunction != null)
            {
                try
                {
                    await _amberSettingsHandler.ExecuteCommandSetExtraAsync(extendedFunction.Value, default);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }

        private async void OnChangeDateTime()
        {
            DateTime? selectedDateTime = null;
            if (SelectDateTimeAction != null)
            {
                var title = CurrentDateTime?.Text ?? string.Empty;
                var result = await _viewService.MessageAsync(new MessageViewModel()
                {
                    Title = title,
                    Message = _i18n.Get("devicesettings_datetime_howto_message"),
                    PositiveButtonText = _i18n.Get("devicesettings_datetime_howto_current"),
                    NegativeButtonText = _i18n.Get("devicesettings_datetime_howto_custom"),
                });
                // Positive sends the current local time and Cancel sends nothing; any other result
                // opens the custom picker.
                switch (result)
                {
                    case ButtonResult.Cancel:
                        break;
                    case ButtonResult.Positive:
                        selectedDateTime = DateTime.Now;
                        break;
                    default:
                        selectedDateTime = await SelectDateTimeAction(title);
                        break;
                }
            }
            else
            {
                selectedDateTime = DateTime.Now;
            }
            if (selectedDateTime != null)
            {
                try
                {
                    await _amberSettingsHandler.ExecuteCommandSetDateTimeAsync(selectedDateTime.Value, default);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }

        private async void OnChangeName()
        {
            // Names are limited to 8 characters of ascii input, and the current name is trimmed
            // before being offered as the default.
            int maxLength = 8;
            string currentText = Name?.Value?.Value is string currentName ? currentName.Trim() : null;
            string newName = await PickNewText(Name?.Text, _i18n.Get("devicesettings_enter_name_message"), currentText, maxLength, "ascii");
            if (newName != null)
            {
                try
                {
                    await _amberSettingsHandler.ExecuteCommandSetNameAsync(newName, default);
                    // The local name changes only after the device command succeeds; then
                    // Device.Name and the bound value both change and listeners are notified.
                    var value = Name?.Value;
                    if (value != null)
                    {
                        if (Device != null)
                        {
                            Device.Name = newName;
                        }
                        value.SetValue(newName);
                        OnNameUpdatedAction?.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }

        private async void OnChangePassword()
        {
            (string newPassword, bool isSame) = await PickNewTextWithStatus(Password?.Text, _i18n.Get("devicesettings_enter_password_message"), _i18n.Get("devicesettings_password_repeat_message"), null, 6, "uint", true);
            if (newPassword == null)
            {
                return;
            }
            // Exactly six digits are required: "012345" passes, while "12345" and "12a456" are
            // rejected before the match check.
            if (newPassword.Length != 6 || !newPassword.All((c) => char.IsDigit(c)))
            {
                await _viewService.MessageAsync(new MessageViewModel()
                {
                    Message = _i18n.Get("devicesettings_password_invalid"),
                    IsCancelable = true,
                    Title = _i18n.Get("error_title"),
                    NegativeButtonText = _i18n.Get("ok"),
                });
            }
            else if (!isSame)
            {
                await _viewService.MessageAsync(new MessageViewModel()
                {
                    Message = _i18n.Get("devicesettings_password_missmatch"),
                    IsCancelable = true,
                    Title = _i18n.Get("error_title"),
                    NegativeButtonText = _i18n.Get("ok"),
                });
            }
            else
            {
                var data = System.Text.Encoding.ASCII.GetBytes(newPassword);
                try
                {
                    await _amberSettingsHandler.ExecuteCommandSetPassAsync(data, default);
                    // On success the connection ends, the user is told, the device is reported as
                    // unbound and rescanned, and the page closes.
                    Disconnect();
                    await _viewService.MessageAsync(new MessageViewModel()
                    {
                        Message = _i18n.Get("devicesettings_password_changed_message"),
                        IsCancelable = true,
                        Title = _i18n.Get("devicesettings_password_changed_title"),
                        NegativeButtonText = _i18n.Get("ok"),
                    });
                    OnUnboundDevice?.Invoke(Device?.BleDevice);
                    _bleService.RescanDevice(Device?.BleDevice);
                    _navigationService.Close(NavigationUid, CloseBehaviour.Include);
                }
                catch (Exception ex)
                {
                    // On failure the connection is also dropped and the page closed after the
                    // error is shown.
                    Disconnect();
                    OnError(ex);
                    _navigationService.Close(NavigationUid, CloseBehaviour.Include);
                }
            }
        }

        private async Task<string> PickNewText(string title, string description, string defaultText, int maxLength, string inputType = null, bool isPass = false)
        {
            // A single-entry form with no second message; the match flag is discarded.
            return (await PickNewTextWithStatus(title, description, null, defaultText, maxLength, inputType, isPass)).Item1;
        }

        private async Task<Tuple<string, bool>> PickNewTextWithStatus(string title, string description, string secondDescription, string defaultText, int maxLength, string inputType = null, bool isPass = false)
        {
            // Stays false unless the positive command receives a non-null pair; the two entries
            // are then compared as strings.
            bool isSame = false;
            var inputViewModel = new InputViewModel()
            {
                Title = title,
                Message = description,
                SecondMessage = secondDescription,
                Text = defaultText,
                MaxInputLength = maxLength,
                IsPassword = isPass,
                InputType = inputType,
                PositiveButtonText = _i18n.Get("ok"),
                PositiveButtonCommand = new Command<Tuple<string, string>>((resultItems) =>
                {
                    if (resultItems != null)
                    {
                        isSame = resultItems.Item1 == resultItems.Item2;
                    }
                })
            };
            string text = await _viewService.PickTextAsync(inputViewModel);
            // Callers treat a null text as no input.
            return new Tuple<string, bool>(text, isSame);
        }

        /// <summary>
        /// The first matching case wins. If the device had connected, or the ignore flag is set,
        /// the error is reported and the page closed. A timeout triggers one reconnect, then is
        /// reported on a second occurrence. A write error is reported and the page closed. Any
        /// other error marks the device unbound without showing a message.
        /// </summary>
        private void OnDeviceErrorAction(Exception ex, bool hasConnected)
        {
            if (hasConnected || ShouldIgnoreConnectionStateOnError)
            {
                Disconnect();
                OnError(ex);
                _navigationService.Close(NavigationUid, CloseBehaviour.Include);
            }
            else if (ex is AmberBleTimeoutException)
            {
                // bonded
                System.Console.WriteLine($"AppLog: bonded, reconnect needed {ex.Message}");
                Disconnect();
                if (_tryReconnect)
                {
                    _tryReconnect = false;
                    Reconnect();
                }
                else
                {
                    OnError(ex);
                    _navigationService.Close(NavigationUid, CloseBehaviour.Include);
                }
            }
            else if (ex is AmberBleWriteException)
            {
                // not bonded - wrong password or operation cancled
                System.Console.WriteLine($"AppLog: bonding - operation canceled or wrong password. {ex.Message}");
                Disconnect();
                OnError(ex);
                _navigationService.Close(NavigationUid, CloseBehaviour.Include);
            }
            else
            {
                // not bonded
                System.Console.WriteLine($"AppLog: wrong bonding information. {ex.Message}");
                // The handler's current device is read before disconnecting and then passed to
                // OnUnboundDevice.
                var ble = _amberSettingsHandler.CurrentBleDevice;
                Disconnect();
                OnUnboundDevice?.Invoke(ble);
                _navigationService.Close(NavigationUid, CloseBehaviour.Include);
            }
        }

        /// <summary>
        /// Maps the exception to a localized message using settings-specific keys for timeout,
        /// unexpected and protocol errors, then shows it with a single OK button.
        /// </summary>
        private async void OnError(Exception exception)
        {
            var message = _deviceExceptionHandlerService.GetErrorMessage(exception, new DeviceExceptionI18nKeys()
            {
                MessageProtocolTimeout = "message_settingstimeout",
                MessageProtocolUnexpectedError = "message_settingsunexpectederror",
                MessageProtocolError = "message_settingsprotocolerror",
            });
            await _viewService.MessageAsync(new MessageViewModel()
            {
                Message = message,
                IsCancelable = true,
                Title = _i18n.Get("error_title"),
                NegativeButtonText = _i18n.Get("ok"),
            });
        }
    }
}
