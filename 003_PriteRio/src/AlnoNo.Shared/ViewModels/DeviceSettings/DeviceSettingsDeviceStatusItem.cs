/*
 * Turns a device status value into display text. When the bound value holds an AmberStatus, it
 * shows either a test-active message or one localized line per channel, up to the channel count
 * given at construction. Any other value falls back to the base item's text.
 */
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Ble;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DeviceSettingsDeviceStatusItem : DeviceSettingsDeviceItem
    {
        /// <summary>
        /// Number of channel lines to print; the caller derives it from the device's clock type.
        /// </summary>
        private readonly int _channelCount;

        public DeviceSettingsDeviceStatusItem(II18NService i18n, int channelCount)
            : base(i18n)
        {
            _channelCount = channelCount;
        }

        public override string ToString()
        {
            if (Value?.Value is AmberStatus amberStatus)
            {
                if (amberStatus.IsOneHourTestActive)
                {
                    return string.Format(_i18n.Get("devicesettings_function_testactive"), _i18n.Get("directcontrol_test"));
                }
                else
                {
                    // Only two channel states exist. For an index of 2 or more, ElementAtOrDefault
                    // yields the enum default instead of throwing, so a count of 3 prints a third
                    // line built from that default.
                    var channels = new[] { amberStatus.ChannelOneStatusType, amberStatus.ChannelTwoStatusType };
                    var channelStatesStrings = new List<string>();
                    for (int i = 0; i < _channelCount; i++)
                    {
                        var channelState = channels.ElementAtOrDefault(i);
                        // The lookup key is the state's enum name prefixed with "directcontrol_"
                        // and lowercased.
                        var channelStateString = _i18n.Get($"directcontrol_{channelState}".ToLowerInvariant());
                        channelStatesStrings.Add(string.Format(_i18n.Get("devicesettings_function_channelstate"), i + 1, channelStateString));
                    }
                    // With a channel count of zero no lines are built, so control drops to
                    // base.ToString().
                    if (channelStatesStrings.Count > 0)
                    {
                        return string.Join("\n", channelStatesStrings);
                    }
                }
            }

            return base.ToString();
        }
    }
}
