/*
 * Wraps a BleDevice for device lists; id, connection state, RSSI and name are read live from the
 * wrapped device on every access.
 */
using AlnoNo.Core.Ble;
using Plugin.BLE.Abstractions;
using System;

namespace AlnoNo.ViewModels.Devices
{
	public class DeviceItem
	{
		public DeviceItem(BleDevice device)
		{
			BleDevice = device;
		}

		public BleDevice BleDevice { get; private set; }
		public Guid Id => BleDevice.Device.Id;
		public bool IsConnected => BleDevice.Device.State == DeviceState.Connected;
		public string Name
		{
			get
			{
				return BleDevice.Name;
			}
			set
			{
                BleDevice.Name = value;
			}
		}
		public int Rssi => BleDevice.Device.Rssi;

		/// <summary>
		/// Passing null keeps the current device, so Update() alone changes nothing.
		/// </summary>
		public void Update(BleDevice device = null)
		{
			if (device != null)
			{
				BleDevice = device;
			}
		}
	}
}
