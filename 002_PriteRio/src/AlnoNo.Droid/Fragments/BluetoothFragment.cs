/*
 * Base class for fragments that receive Bluetooth bonding results; subclasses must handle both a
 * device bonding successfully and a bond failing with its reason.
 */
namespace AlnoNo.Droid.Fragments
{
    using Components;
    using Core.Ble;
    using ViewModels;

    public abstract class BluetoothFragment<TViewModel> : FragmentBase<TViewModel>
        where TViewModel : ViewModelBase
    {
        protected BluetoothFragment(
            TViewModel viewModel,
            int resourceId)
            : base(viewModel, resourceId)
        {
        }

        public abstract void OnBonded(BleDevice device);

        public abstract void OnBondFailed(BleDevice device, UnbondReason reason);
    }
}
