using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Xml.Models;

namespace AlnoNo.Services
{
    /// <summary>
    /// The app settings, and the project settings derived from them.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// The default location of new projects.
        /// </summary>
        City City { get; set; }

        /// <summary>
        /// Whether the user is asked before programs are pasted.
        /// </summary>
        bool IsAskBeforePastePrograms { get; set; }

        /// <summary>
        /// The devices whose Bluetooth configuration was restored lately.
        /// </summary>
        SettingRestoreBluetoothList RestoreBluetoothItems { get; }

        /// <summary>
        /// Each overload returns the project settings with the app settings applied; the others
        /// also apply the given city or expert mode.
        /// </summary>
        SettingsModel UpdateSettings(SettingsModel settings);

        SettingsModel UpdateSettings(SettingsModel settings, City city);

        SettingsModel UpdateSettings(SettingsModel settings, bool isExpertMode);
    }
}
