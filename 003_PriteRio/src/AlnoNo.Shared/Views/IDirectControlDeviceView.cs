/*
 * Declares the screen type showing a DirectControlDeviceViewModel; it adds no members to IView<T>.
 */
using AlnoNo.ViewModels.DeviceSettings;

namespace AlnoNo.Views
{
    public interface IDirectControlDeviceView : IView<DirectControlDeviceViewModel>
    {
    }
}
