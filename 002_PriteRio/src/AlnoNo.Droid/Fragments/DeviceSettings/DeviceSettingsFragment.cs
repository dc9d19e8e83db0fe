/*
 * Lets the user pick a BLE device from the inherited device list and opens device control for it
 * once a bond exists. Both item selection and the OnBonded callback go through Connect, which
 * awaits CreateBond and navigates only when that yields true.
 */
using System;
using AlnoNo.Components;
using AlnoNo.Core.Ble;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Fragments.Devices;
using AlnoNo.Services;
using AlnoNo.ViewModels.DeviceSettings;
using AlnoNo.ViewModels.Devices;

namespace AlnoNo.Droid.Fragments.DeviceSettings
{
	public class DeviceSettingsFragment : DevicesFragment<DeviceSettingsViewModel>
	{
		private readonly ChainValidator _chainValidator;

		public DeviceSettingsFragment(DeviceSettingsViewModel viewModel, BindingManager bindingManager, ChainValidator chainValidator)
			: base(viewModel, bindingManager)
		{
			this._chainValidator = chainValidator;
		}

		public override string Title => Activity.GetFormat(Resource.String.str_connect);

		public override void OnBonded(BleDevice device)
		{
			Connect(device);
		}

		/// <summary>
		/// Left empty, so a failed bond neither navigates nor reports anything from this screen.
		/// </summary>
		public override void OnBondFailed(BleDevice device, UnbondReason reason)
		{
		}

		protected override void OnItemSelected(DeviceItem deviceItem)
		{
			base.OnItemSelected(deviceItem);

			Connect(deviceItem.BleDevice);
		}

		public async void Connect(BleDevice bleDevice)
		{
			var result = await CreateBond(bleDevice);
			if (result)
			{
				DoConnect(bleDevice);
			}
		}

		private void DoConnect(BleDevice bleDevice)
		{
			ViewModel.NavigateToDeviceControl(new DeviceItem(bleDevice));
		}
	}
}
