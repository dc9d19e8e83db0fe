/*
 * Holds one labelled, command-bound value for a direct control list and formats it for display.
 * Booleans become localized active or passive text and channel states become localized state
 * names. Other values use their own ToString, and null becomes an empty string.
 */
using AlnoNo.Bindings;
using AlnoNo.Ble;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DirectControlDeviceItem
    {
        private readonly II18NService _i18n;

        /// <summary>
        /// Items start enabled.
        /// </summary>
        public ObservableObject<bool> IsEnabled { get; } = new ObservableObject<bool>(true);

        public DirectControlDeviceItem(II18NService i18n)
        {
            _i18n = i18n;
        }

        public System.Windows.Input.ICommand Command { get; set; }
        public string Text { get; set; }
        public ObservableObject<object> Value { get; set; }

        /// <summary>
        /// Returns the value when it is a TValue; a null value or one of another type both yield
        /// the given default.
        /// </summary>
        public TValue GetValue<TValue>(TValue defaultValue = default)
        {
            var value = Value?.Value;
            if (value is TValue resultValue)
            {
                return resultValue;
            }

            return defaultValue;
        }

        public override string ToString()
        {
            var value = Value?.Value;
            if (value is bool isActive)
            {
                return _i18n.Get(isActive ? "directcontrol_active" : "directcontrol_passive");
            }
            if (value is AmberChannelStatusType amberChannelStatus)
            {
                // The lookup key is the channel state's enum name prefixed with "directcontrol_"
                // and lowercased.
                return _i18n.Get($"directcontrol_{amberChannelStatus}".ToLowerInvariant());
            }
            return (value ?? string.Empty).ToString();
        }
    }
}
