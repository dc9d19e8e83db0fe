/*
 * Runs one user-confirmed Bluetooth configuration reset of a device and records a success in the
 * settings store under the device id. A device whose id is already stored only gets an
 * informational message. Otherwise the user is asked, and on a positive answer the reset starts
 * with a command supplied afterwards from an embedded file. Every attempt that reaches the reset
 * ends with a success or failure message.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using AlnoNo.Ble;
using AlnoNo.Core.Ble;
using AlnoNo.Services;
using AlnoNo.Services.View;

namespace AlnoNo.Components
{
    /// <summary>
    /// Restores the Bluetooth configuration of a device after asking the user, at most once in
    /// <see cref="Settings.SettingRestoreBluetoothList.ProtectionTime"/> per device.
    /// </summary>
    public class ChainValidator
    {
        private readonly IEmbeddedResourceProvider _embeddedResourceProvider;
        private readonly IViewService _viewService;
        private readonly II18NService _i18n;
        private readonly ISettingsService _settingsService;

        public ChainValidator(IEmbeddedResourceProvider embeddedResourceProvider, IViewService viewService, II18NService i18n, ISettingsService settingsService)
        {
            _embeddedResourceProvider = embeddedResourceProvider;
            _viewService = viewService;
            _i18n = i18n;
            _settingsService = settingsService;
        }

        public async Task AskUserForDeviceRestore(BleDevice bleDevice)
        {
            var restoreItems = _settingsService.RestoreBluetoothItems;
            var key = bleDevice.Device.Id.ToString();

            // Ids are stored as strings. An entry is written only after a successful reset of this
            // device.
            if (restoreItems.ContainsKey(key))
            {
                await ShowMessageAsync("device_restore_bluetooth_message_used");
                return;
            }

            var answer = await _viewService.QuestionAsync(new QuestionViewModel
            {
                Title = _i18n.Get("device_restore_bluetooth"),
                Question = _i18n.Get("device_restore_bluetooth_message_warn"),
                PositiveButtonText = _i18n.Get("restore"),
                NegativeButtonText = _i18n.Get("cancel"),
                IsCancelable = true
            });

            // Cancel or the negative button ends here without any message.
            if (answer != ButtonResult.Positive)
            {
                return;
            }

            bool isRestored;
            try
            {
                // The reset receives a task for its command bytes and starts before those bytes
                // are loaded. SetResult then hands the bytes over, and the later await surfaces
                // the outcome.
                var restoreCommand = new TaskCompletionSource<byte[]>();
                var reset = AmberDeviceController.ExecuteBluetoothConfigurationReset(bleDevice, restoreCommand);
                restoreCommand.SetResult(LoadRestoreCommand());
                isRestored = await reset;
            }
            catch (Exception)
            {
                // Any exception from loading or resetting counts as a failed restore.
                isRestored = false;
            }

            if (isRestored)
            {
                // Recording only on success lets a device whose reset failed be tried again later.
                restoreItems[key] = bleDevice.Device.Id;
                restoreItems.Save();
            }

            await ShowMessageAsync(isRestored ? "device_restore_bluetooth_message_succeed" : "device_restore_bluetooth_message_fail");
        }

        private byte[] LoadRestoreCommand()
        {
            // Copies the whole resource into memory, and both streams are disposed when done.
            using (var stream = _embeddedResourceProvider.GetStream("Restore", "restore.bin"))
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }

        private Task<ButtonResult> ShowMessageAsync(string key)
        {
            // The message has only a negative button, labelled ok.
            return _viewService.MessageAsync(new MessageViewModel
            {
                Title = _i18n.Get("device_restore_bluetooth"),
                Message = _i18n.Get(key),
                NegativeButtonText = _i18n.Get("ok"),
                IsCancelable = true
            });
        }
    }
}
