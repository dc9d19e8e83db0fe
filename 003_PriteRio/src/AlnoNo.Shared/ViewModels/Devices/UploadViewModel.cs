/*
 * Device list used for uploading a project: with a Project set it shows only Bluetooth adapters
 * and devices whose service configuration Id equals the project's ClockType, and it reports
 * upload-specific error messages.
 */
using AlnoNo.Ble;
using AlnoNo.Bindings;
using AlnoNo.Core.Ble;
using AlnoNo.Database.Entities;
using AlnoNo.Services;
using System.Linq;
using AlnoNo.Components;
using Plugin.BLE.Abstractions;

namespace AlnoNo.ViewModels.Devices
{
    public class UploadViewModel : DevicesAwareViewModelBase
    {
		public UploadViewModel(IBleService bleService, IDeviceExceptionHandlerService deviceExceptionHandlerService, ChainValidator chainValidator)
			: base(bleService, deviceExceptionHandlerService, chainValidator)
		{
		}

        public ProjectEntity Project
        {
            get;
            set;
        }

		/// <summary>
		/// Rebuilds the list by copying, clearing and re-adding each device through
		/// AddOrUpdateDevice, so CanAddDevice is applied again for the current Project; devices
		/// that no longer match are dropped before scanning resumes.
		/// </summary>
		public override void RefreshDevices()
		{
			IBleDeviceAdapter adapter = this;
			if (adapter != null)
			{
				var devices = Devices.ToList();
				adapter.ClearDevices();
				foreach (var device in devices)
				{
					adapter.AddOrUpdateDevice(device.BleDevice);
				}
			}
			base.RefreshDevices();
		}

		protected override bool CanAddDevice(BleDevice device)
		{
			// Without a project every device is accepted.
			if (Project == null)
			{
				return base.CanAddDevice(device);
			}
			if (device.ServiceConfiguration.Id == (int)AmberDeviceType.BluetoothAdapter)
			{
				return true;
			}
			return device.ServiceConfiguration.Id == Project.ClockType;
		}

		/// <summary>
		/// Replaces only the three protocol message keys; other keys keep their defaults.
		/// </summary>
		protected override DeviceExceptionI18nKeys GetDeviceExceptionI18nKeys()
		{
			return new DeviceExceptionI18nKeys
			{
				MessageProtocolTimeout = "message_uploadtimeout",
				MessageProtocolUnexpectedError = "message_uploadunexpectederror",
				MessageProtocolError = "message_uploadprotocolerror"
			};
		}
	}
}
