/*
 * Declares the screen type showing a DeviceSettingsDeviceViewModel; it adds no members to
 * IView<T>.
 */
using AlnoNo.ViewModels.DeviceSettings;

namespace AlnoNo.Views
{
    public interface IDeviceSettingsDeviceView : IView<DeviceSettingsDeviceViewModel>
    {
    }
}
