/*
 * Tracks the bonding of one target BLE device. CreateBond records the target and asks the platform
 * to bond. OnReceive keeps only bond-state broadcasts for the target's address. It toasts while
 * bonding, calls the fragment's OnBonded and clears the target when bonded, and on any other state
 * reports OnBondFailed with a toast of the reason. The static class removes a bond by invoking the
 * device's removeBond method through Java reflection.
 */
using Android.Bluetooth;
using Android.Content;
using Java.Lang.Reflect;
using AlnoNo.Core.Ble;
using AlnoNo.Core.Logging;
using AlnoNo.Droid.Fragments;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// コンパチブル デバイス検出で新しいデバイスが見つかったときの処理を行います。フラグメント
    /// BluetoothFragment はデバイスのボンディングを実行頼みます。
    /// ボンディング状態は Fragment クラスに通知されます。
    /// </summary>
    public class BluetoothPairingRequest<TViewModel> : BroadcastReceiver
        where TViewModel : ViewModelBase
    {
        //
        //Fields
        //
        private readonly BluetoothFragment<TViewModel> _fragment;
        /// <summary>
        /// Obtained once from the shared log manager when the receiver is constructed.
        /// </summary>
        private readonly ILogger _logger;

        // ViewModel上でボンドを要求しているデバイス
        private BleDevice TargetDevice;

        /// <summary>
        /// Null when there is no target or its native device is not a BluetoothDevice.
        /// </summary>
        private BluetoothDevice NativeTargetDevice => TargetDevice?.Device?.NativeDevice as BluetoothDevice;

        //
        //Constructor
        //
        public BluetoothPairingRequest(BluetoothFragment<TViewModel> fragment)
        {
            _fragment = fragment;
            _logger = App.ObjectProvider.LogManager.Value.GetLog();
        }

        //
        //Methods
        //
        /// <summary>
        /// A device that is bonded, or that the platform does not bond, needs no bonding.
        /// </summary>
        public bool IsBonded(BleDevice device)
        {
            var nativeDevice = device?.Device?.NativeDevice as BluetoothDevice;
            // A null BleDevice also yields true.
            return nativeDevice is null || nativeDevice.BondState == Bond.Bonded;
        }

        public void CreateBond(BleDevice device)
        {
            // The target is stored before bonding starts, so the broadcasts that bonding triggers
            // can be matched to it.
            TargetDevice = device;
            NativeTargetDevice.CreateBond();
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // A missing extra gives -1, which lands in the default failure branch.
            Bond bondState = (Bond)intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1);

            // コンパチブル デバイスの名前
            string deviceName = TargetDevice?.Name;
            var device = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;
            // Broadcasts are ignored when no target is set or the address belongs to another
            // device.
            if (deviceName is null || device?.Address != NativeTargetDevice?.Address)
            {
                return;
            }

            switch (bondState)
            {
                case Bond.Bonding: // お知らせのみ
                    _logger.Info("{0} State: {1}", deviceName, NativeTargetDevice?.BondState);
                    App.ObjectProvider.ViewService.Value.ToastFromText(ToastPosition.Bottom, ToastDuration.Short, _fragment.GetFormat(Resource.String.bluetooth_scan_pairing_message), deviceName?.Trim());
                    break;

                case Bond.Bonded: // デバイス ペアリング完了
                    _logger.Info("{0} State: {1}", deviceName, NativeTargetDevice?.BondState);
                    // The target is cleared once bonded, so later broadcasts for it stop at the
                    // early return.
                    if (TargetDevice != null)
                    {
                        _fragment.OnBonded(TargetDevice);
                        TargetDevice = null;
                    }
                    break;

                case Bond.None: // ペアリング失敗
                default:
                    UnbondReason reason = (UnbondReason)intent.GetIntExtra(BluetoothDevice.ExtraReason, -1);
                    _logger.Error("{0} Bonding Error: {1}, State: {2}", deviceName, reason, NativeTargetDevice?.BondState);
                    // The target stays set after a failure, so later broadcasts for the same
                    // address still reach this switch.
                    _fragment.OnBondFailed(TargetDevice, reason);
                    App.ObjectProvider.ViewService.Value.ToastFromText(ToastPosition.Bottom, ToastDuration.Short, _fragment.GetFormat(Resource.String.bluetooth_scan_error_bonding), reason.ToString());
                    break;
            }
        }
    }

    public static class BluetoothPairingRequest
    {
        public static void RemoveBond(BluetoothDevice device)
        {
            if (device is null)
                return;
            // Looks up the no-argument removeBond method on the device's Java class, then invokes
            // it on the device.
            Method removeBondMethod = device.Class.GetMethod("removeBond", null);
            removeBondMethod?.Invoke(device, null);
        }
    }
}
