/*
 * Base for screens that list nearby BLE devices: it starts scans through IBleService, passing
 * itself as the IBleDeviceAdapter, and the service reports devices and scan events back through
 * the explicit adapter methods, which update Devices and the observable flags. OnViewAppearing
 * subscribes to Bluetooth state changes and refreshes; OnViewDisappearing stops scanning and
 * unsubscribes, so the two should be called in pairs. ShouldRestartScanning, guarded by
 * SyncShouldRestartScanning, makes a scan that ends by timeout restart one second later until
 * CancelRefreshDevices clears it.
 */
using AlnoNo.Ble;
using AlnoNo.Bindings;
using static AlnoNo.Core.Components.Device;
using AlnoNo.Core.Ble;
using AlnoNo.Database.Entities;
using AlnoNo.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AlnoNo.Components;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace AlnoNo.ViewModels.Devices
{
	public abstract class DevicesAwareViewModelBase : ViewModelBase, IBleDeviceAdapter
	{
		/// <summary>
		/// Set by RefreshDevices, cleared by CancelRefreshDevices and read by the timeout
		/// continuation, always under SyncShouldRestartScanning.
		/// </summary>
		private volatile bool ShouldRestartScanning;
		private readonly object SyncShouldRestartScanning = new object();

		protected DevicesAwareViewModelBase(IBleService bleService, IDeviceExceptionHandlerService exceptionHandlerService, ChainValidator chainValidator)
		{
			RestoreDeviceCommand = new Command<DeviceItem>(OnRestoreDevice);
			BleService = bleService;
			ExceptionHandlerService = exceptionHandlerService;
			ChainValidator = chainValidator;
			// Scanning starts at construction, before any view has appeared.
			RefreshDevices();
		}

		public ObservableCollection<DeviceItem> Devices { get; } = new ObservableCollection<DeviceItem>();
		public ObservableObject<bool> IsBluetoothOn { get; } = new ObservableObject<bool>(initialValue: false);
		public ObservableObject<bool?> IsBluetoothPermissionGranted { get; } = new ObservableObject<bool?>(initialValue: null);
		public ObservableObject<bool> IsScanningDevices { get; } = new ObservableObject<bool>(initialValue: false);
		public Command<DeviceItem> RestoreDeviceCommand { get; }
		protected IBleService BleService { get; }
		protected IDeviceExceptionHandlerService ExceptionHandlerService { get; }
		protected ChainValidator ChainValidator { get; }

		public override void OnViewAppearing()
		{
			base.OnViewAppearing();
			BleService.StateChanged += OnBluetoothStateChanged;
			IsBluetoothOn.SetValue(GetIsBluetoothOn());
			// Permission goes back to unknown (null) until a device arrives or OnPermissionGranted
			// reports a result.
			IsBluetoothPermissionGranted.SetValue(null);
			RefreshDevices();
		}

		public override void OnViewDisappearing()
		{
			CancelRefreshDevices();
			BleService.StateChanged -= OnBluetoothStateChanged;
			base.OnViewDisappearing();
		}

        private async void OnRestoreDevice(DeviceItem device)
        {
            await ChainValidator.AskUserForDeviceRestore(device.BleDevice);
        }

		public virtual void RefreshDevices()
		{
			lock (SyncShouldRestartScanning)
			{
				ShouldRestartScanning = true;
				// While a scan is already running only the restart flag is set, so a second scan
				// is never started on top of it.
				if (!BleService.IsScanning)
				{
                    BleService.StartScanningForDevices(this, AmberBleScanningConfiguration.Create(IsBluetoothOn));
				}
			}
		}

		public void CancelRefreshDevices()
		{
			lock (SyncShouldRestartScanning)
			{
				ShouldRestartScanning = false;
				// Stopping under the same lock keeps a pending timeout continuation from seeing
				// the old true flag and restarting after the cancel.
				BleService.StopScanningForDevices();
			}
		}

		/// <summary>
		/// Subclasses override this to filter which new devices are listed; existing entries are
		/// always updated.
		/// </summary>
		protected virtual bool CanAddDevice(BleDevice device)
		{
			return true;
		}

		#region IBleDeviceAdapter
		bool IBleDeviceAdapter.HasDevices => Devices.Count > 0;
		

		IEnumerable<BleDevice> IBleDeviceAdapter.GetDevices()
		{
			return Devices.Select(d => d.BleDevice);
		}

		void IBleDeviceAdapter.AddOrUpdateDevice(BleDevice device)
		{
			// Receiving a device implies Bluetooth access was granted.
			IsBluetoothPermissionGranted.SetValue(true);
			DeviceItem deviceItem = Devices.FirstOrDefault(d => d.Id == device.Device.Id);
			if (deviceItem != null)
			{
				deviceItem.Update(device);
			}
			else if (CanAddDevice(device))
			{
				// Only adding a new entry is marshalled to the UI thread; updates of existing
				// items happen on the calling thread.
				RunOnUIThread.Invoke(() =>
				{
					Devices.Add(new DeviceItem(device));
				});
			}
		}

		void IBleDeviceAdapter.ClearDevices()
		{
			Devices.Clear();
		}

		void IBleDeviceAdapter.OnDeviceScanningStarted()
		{
			IsScanningDevices.SetValue(true, forceEventTrigger: true);
		}

		void IBleDeviceAdapter.OnDeviceScanningStopped(bool isTimeout)
		{
			IsScanningDevices.SetValue(false, forceEventTrigger: true);

			if (isTimeout)
			{
				// After a timeout, waits 1000 ms and restarts only if no cancel happened
				// meanwhile; the continuation runs on the synchronization context current when the
				// stop is reported.
				Task.Delay(1000).ContinueWith(
					callingTask =>
					{
						lock (SyncShouldRestartScanning)
						{
							if (ShouldRestartScanning)
							{
								// Calls the virtual RefreshDevices, so subclass overrides also
								// run; re-entering the lock on the same thread is allowed by
								// Monitor.
								RefreshDevices();
							}
						}
					},
					TaskScheduler.FromCurrentSynchronizationContext()
				);
			}
		}

		void IBleDeviceAdapter.OnDeviceConnected(BleDevice device)
		{
			IsBluetoothPermissionGranted.SetValue(true);
			DeviceItem deviceItem = Devices.FirstOrDefault(d => d.Id == device.Device.Id);
			if (deviceItem != null)
			{
				deviceItem.Update(device);
			}
		}

		void IBleDeviceAdapter.OnDeviceConnectionLost(BleDevice device)
		{
			var deviceItem = Devices.FirstOrDefault(d => d.Id == device.Device.Id);
			if (deviceItem != null)
			{
				// A lost connection removes the entry, while a normal disconnect below keeps it.
				Devices.Remove(deviceItem);
			}
		}

		void IBleDeviceAdapter.OnDeviceDisconnected(BleDevice device)
		{
			DeviceItem deviceItem = Devices.FirstOrDefault(d => d.Id == device.Device.Id);
			if (deviceItem != null)
			{
				// Update() with no argument keeps the same device; IsConnected reads the live
				// state.
				deviceItem.Update();
			}
		}

		void IBleDeviceAdapter.OnPermissionGranted(bool isGranted)
		{
			IsBluetoothPermissionGranted.SetValue(isGranted, forceEventTrigger: true);
		}

		void IBleDeviceAdapter.OnRssiUpdateFailed(BleDevice device, Exception exception)
		{

		}
		#endregion

		private void OnBluetoothStateChanged(object sender, Plugin.BLE.Abstractions.EventArgs.BluetoothStateChangedArgs e)
		{
			IsBluetoothOn.SetValue(GetIsBluetoothOn());
			// Only a change to On restarts scanning; turning Bluetooth off does not cancel it.
			if (e.NewState == BluetoothState.On)
			{
				RefreshDevices();
			}
		}

		public override void OnAppResume()
		{
			base.OnAppResume();
			IsBluetoothOn.SetValue(GetIsBluetoothOn());
		}

		private bool GetIsBluetoothOn()
		{
			var bluetoothState = BleService.State;
			// Unknown and TurningOn also count as on.
			return (bluetoothState == BluetoothState.Unknown || bluetoothState == BluetoothState.TurningOn || bluetoothState == BluetoothState.On);
		}

		/// <summary>
		/// Subclasses supply their own message keys; the default uses the DeviceExceptionI18nKeys
		/// defaults.
		/// </summary>
		protected virtual DeviceExceptionI18nKeys GetDeviceExceptionI18nKeys()
		{
			return new DeviceExceptionI18nKeys();
		}

		public string GetMessageForDeviceException(Exception exception)
		{
			var keys = GetDeviceExceptionI18nKeys();
			return ExceptionHandlerService.GetErrorMessage(exception, keys);
		}
	}
}
