/*
 * Uploads the view model's project file to a chosen BLE device. As on the download screen, Upload
 * checks the bond through CreateBond, and then DoUpload connects and sends the file while a
 * progress dialog shows progress. On success a confirmation message is shown, and on failure the
 * dialog shows the error. In both cases the device is disconnected and device refresh restarts.
 */
using System;
using System.Threading.Tasks;
using AlnoNo.Ble;
using AlnoNo.Core.Ble;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels.Devices;

namespace AlnoNo.Droid.Fragments.Devices.Upload
{
    public class UploadFragment : DevicesFragment<UploadViewModel>
    {
        private readonly AmberProjectUploader _amberProjectUploader;
        private readonly IViewService _viewService;

        public UploadFragment(UploadViewModel viewModel, BindingManager bindingManager, AmberProjectUploader amberProjectUploader, IViewService viewService)
            : base(viewModel, bindingManager)
        {
            _amberProjectUploader = amberProjectUploader;
            _viewService = viewService;
        }

        public override string Title => Activity.GetFormat(Resource.String.ProjectUpload);
        public override string SubTitle => ViewModel.Project.Name;

        protected override void OnItemSelected(DeviceItem deviceItem)
        {
            base.OnItemSelected(deviceItem);
            this.Upload(deviceItem.BleDevice);
        }

        public override void OnBonded(BleDevice device)
        {
            // Runs Upload again for the device, so the bond check in CreateBond can pass this
            // time.
            this.Upload(device);
        }

        public override void OnBondFailed(BleDevice device, UnbondReason reason)
        {
        }

        public async void Upload(BleDevice bleDevice)
        {
            var bondSuccessfully = await CreateBond(bleDevice);
            if (!bondSuccessfully)
                return;

            DoUpload(bleDevice);
        }

        private async void DoUpload(BleDevice bleDevice)
        {
            var dialog = new UploadDownloadDialog(Context, this.GetFormat(Resource.String.ProjectUpload));
            dialog.Show();

            // Set only after the upload completes without an exception; the finally block uses it
            // to decide whether to show the success message.
            bool showSucceedDialog = false;

            try
            {
                ViewModel.CancelRefreshDevices();
                await Task.Delay(500);

                await bleDevice.ConnectWithTimeoutAsync(20000, 6);
                await _amberProjectUploader.UploadAsync(bleDevice, ViewModel.Project.FileName, dialog.Progress);

                dialog.Dismiss();
                showSucceedDialog = true;
            }
            catch (Exception ex)
            {
                var message = ViewModel.GetMessageForDeviceException(ex);
                dialog.ErrorMessage.SetValue(message, null);
            }
            finally
            {
                // Without success the message task is already complete, so in effect only the
                // disconnect is awaited.
                var messageTask = showSucceedDialog
                    ? _viewService.MessageAsync(new MessageViewModel
                    {
                        Title = this.GetFormat(Resource.String.ProjectUpload),
                        Message = this.GetFormat(Resource.String.SucceedCompleted),
                        PositiveButtonText = this.GetFormat(Resource.String.Ok),
                        IsCancelable = false
                    })
                    : Task.CompletedTask;

                // The disconnect starts before the message is awaited, so it proceeds while the
                // non-cancelable success message is on screen. Device refresh restarts only after
                // both finish.
                var disconnectTask = bleDevice.DisconnectAsync();
                await messageTask;
                await disconnectTask;
                ViewModel.RefreshDevices();
            }
        }
    }
}
