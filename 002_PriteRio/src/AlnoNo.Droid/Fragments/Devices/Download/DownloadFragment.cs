/*
 * Downloads a project from a chosen BLE device and passes it to the view model. Selecting a
 * device, or OnBonded, runs Download, which first checks the bond through CreateBond. DoDownload
 * then shows a progress dialog, connects, reads the XML model and reports the trimmed device name
 * and the model to the view model.
 */
using System;
using System.Threading.Tasks;
using AlnoNo.Ble;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Ble;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.ViewModels.Devices;

namespace AlnoNo.Droid.Fragments.Devices.Download
{
    public class DownloadFragment : DevicesFragment<DownloadViewModel>
    {
        private readonly AmberProjectDownloader _amberProjectDownloader;

        public DownloadFragment(DownloadViewModel viewModel, BindingManager bindingManager, AmberProjectDownloader amberProjectDownloader)
            : base(viewModel, bindingManager)
        {
            _amberProjectDownloader = amberProjectDownloader;
        }

        protected override void OnItemSelected(DeviceItem deviceItem)
        {
            base.OnItemSelected(deviceItem);
            this.Download(deviceItem.BleDevice);
        }

        /// <summary>
        /// Runs Download again for the device, so the bond check in CreateBond can pass this time.
        /// </summary>
        public override void OnBonded(BleDevice device)
        {
            this.Download(device);
        }

        public override void OnBondFailed(BleDevice device, UnbondReason reason)
        {
        }

        public async void Download(BleDevice bleDevice)
        {
            var bondSuccessfully = await CreateBond(bleDevice);
            if (!bondSuccessfully)
                return;

            DoDownload(bleDevice);
        }

        private async void DoDownload(BleDevice bleDevice)
        {
            var result = await DownloadAsync(bleDevice);
            // A null result means the download failed, and the dialog already shows the error.
            if (result == null)
                return;

            var isSam = bleDevice.ServiceConfiguration.Id == (int)AmberDeviceType.BluetoothAdapter;
            ViewModel.OnDownloadFinished(result.Item1, result.Item2, isSam);
        }

        private async Task<Tuple<string, DranebexModel>> DownloadAsync(BleDevice bleDevice)
        {
            var dialog = new UploadDownloadDialog(Context, this.GetFormat(Resource.String.BluetoothDownloading));
            dialog.Show();

            try
            {
                ViewModel.CancelRefreshDevices();
                await Task.Delay(500);

                await bleDevice.ConnectWithTimeoutAsync(20000, 6);

                var projectName = bleDevice.Device.Name.Trim();
                var dranebexModel = await _amberProjectDownloader.DownloadXmlModelAsync(bleDevice, dialog.Progress);

                dialog.Dismiss();
                return new Tuple<string, DranebexModel>(projectName, dranebexModel);
            }
            catch (Exception ex)
            {
                // On failure the dialog is not dismissed; it stays open and shows the error text
                // instead.
                var message = ViewModel.GetMessageForDeviceException(ex);
                dialog.ErrorMessage.SetValue(message, null);
            }
            finally
            {
                // Runs on success and on failure: the device is disconnected and the refresh
                // cancelled above is restarted.
                await bleDevice.DisconnectAsync();
                ViewModel.RefreshDevices();
            }

            return null;
        }
    }
}
