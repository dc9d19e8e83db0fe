/*
 * Drives one extended-function row in the device settings list: the constructor picks a localized
 * title, SelectExtendedFunction lets the user pick a button function and returns it as a byte, and
 * ToString turns the stored byte back into a localized label. Only ThreeButtonControl is handled;
 * any other function type gets the "unknown" title, a null pick result and an "unknown" label.
 */
using AlnoNo.Ble;
using AlnoNo.Core.Arp;
using AlnoNo.Services;
using AlnoNo.Services.View;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlnoNo.ViewModels.DeviceSettings
{
	public class DeviceSettingsDeviceExtendedFunctionItem : DeviceSettingsDeviceItem
	{
		private readonly IViewService _viewService;
		private readonly ExtendedFunctionType _extendedFunction;

		public DeviceSettingsDeviceExtendedFunctionItem(II18NService i18n, IViewService viewService, ExtendedFunctionType extendedFunction) : base(i18n)
		{
			_extendedFunction = extendedFunction;
			_viewService = viewService;
			if (_extendedFunction == ExtendedFunctionType.ThreeButtonControl)
			{
				Text = _i18n.Get("devicesettings_extended_pb_button");
			}
			else
			{
				Text = _i18n.Get("unknown");
			}
		}

		public async Task<byte?> SelectExtendedFunction()
		{
			ValuePickerViewModel valuePickerView = new ValuePickerViewModel { Title = Text };
			if (_extendedFunction == ExtendedFunctionType.ThreeButtonControl)
			{
				byte? currentValue = Value?.Value as byte?;
				// A missing or non-byte value falls back to byte 0 cast to the enum, which also
				// becomes the preselected entry in the picker.
				AmberExtendedButtonFunctionType current = (AmberExtendedButtonFunctionType)(currentValue ?? byte.MinValue);
				var buttonfunctions = new List<AmberExtendedButtonFunctionType>
				{
					AmberExtendedButtonFunctionType.None,
					AmberExtendedButtonFunctionType.DetectMotion,
					AmberExtendedButtonFunctionType.DetectAuto,
					AmberExtendedButtonFunctionType.DetectBrightness,
					AmberExtendedButtonFunctionType.ManualControl
				};
				// Each option label is a key built from the enum name and lowercased as a whole,
				// e.g. ManualControl gives "devicesettings_extended_pb_manualcontrol".
				valuePickerView.Add(string.Empty, buttonfunctions, current, v => _i18n.Get($"devicesettings_extended_pb_{v}".ToLowerInvariant()));
				var result = await _viewService.PickValueAsync(valuePickerView);
				// If the picker returns null or an empty list, the preselected value is returned,
				// so cancelling keeps the previous setting.
				return (byte)((result != null && result.Count > 0) ? (AmberExtendedButtonFunctionType)(byte)result[0] : current);
			}
			else
			{
				return null;
			}
		}

		public override string ToString()
		{
			object value = Value?.Value;
				if (value is byte)
			{
				var v = (byte)value;
				if (_extendedFunction == ExtendedFunctionType.ThreeButtonControl)
				{
					// Bytes that match no enum member show "unknown" rather than a number.
					if (Enum.IsDefined(typeof(AmberExtendedButtonFunctionType), v))
					{
						return _i18n.Get($"devicesettings_extended_pb_{(AmberExtendedButtonFunctionType)v}".ToLowerInvariant());
					}
					else
					{
						return _i18n.Get("unknown");
					}
				}
				else
				{
					return _i18n.Get("unknown");
				}
			}

			// Shown while no byte value has been set yet.
			return "...";
		}
	}
}
