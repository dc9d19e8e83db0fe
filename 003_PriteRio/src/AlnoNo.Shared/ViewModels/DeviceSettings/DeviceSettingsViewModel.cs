/*
 * Lists discovered devices that can be configured and opens the settings page for a chosen one.
 * Filtering extends the base rule by rejecting devices whose type is Unknown or BluetoothAdapter.
 * Navigation hands the chosen item to the new page's view model through its Update call.
 */
using AlnoNo.Components;
using AlnoNo.Core.Ble;
using AlnoNo.Ble;
using AlnoNo.Core.Components;
using AlnoNo.Services;
using AlnoNo.ViewModels.Devices;
using AlnoNo.Views;

namespace AlnoNo.ViewModels.DeviceSettings
{
    public class DeviceSettingsViewModel : DevicesAwareViewModelBase
    {
        private readonly INavigationService _navigationService;

        public DeviceSettingsViewModel(INavigationService navigationService, IBleService bleService, IDeviceExceptionHandlerService deviceExceptionHandlerService, ChainValidator chainValidator)
            : base(bleService, deviceExceptionHandlerService, chainValidator)
        {
            _navigationService = navigationService;
        }

        public void NavigateToDeviceControl(DeviceItem deviceItem)
        {
            _navigationService.NavigateTo<IDeviceSettingsDeviceView>(NavigationId.DeviceSettingsDevice, (view) =>
                {
                    view.ViewModel.Update(deviceItem);
                }, null);
        }

        /// <summary>
        /// A device is added only if the base check passes and its type is neither Unknown nor
        /// BluetoothAdapter; any other id, including values outside the named members, is accepted.
        /// </summary>
        protected override bool CanAddDevice(BleDevice device)
        {
            if (base.CanAddDevice(device))
            {
                var type = (AmberDeviceType)device.ServiceConfiguration.Id;
                switch (type)
                {
                    case AmberDeviceType.Unknown:
                        return false;
                    case AmberDeviceType.BluetoothAdapter:
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}
