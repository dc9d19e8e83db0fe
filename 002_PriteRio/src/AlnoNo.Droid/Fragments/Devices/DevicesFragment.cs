/*
 * Shared base for screens that list nearby BLE devices and act on a chosen one. It registers a
 * bond-state broadcast receiver for the fragment's lifetime. When the view is created, it builds
 * the list, pull-to-refresh and empty view and binds them to the view model through the binding
 * manager. Scan state, device collection changes, Bluetooth on/off and permission changes all lead
 * to UpdateStatus, which decides whether the list or an explanatory empty view is shown.
 * Subclasses override OnItemSelected and call CreateBond to ensure a device is bonded before using
 * it.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AlnoNo.Bindings;
using AlnoNo.Core.Ble;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Devices;

namespace AlnoNo.Droid.Fragments.Devices
{
    public abstract class DevicesFragment<TViewModel> : BluetoothFragment<TViewModel>
        where TViewModel : DevicesAwareViewModelBase
    {
        private readonly BindingManager _bindingManager;

        private BluetoothPairingRequest<TViewModel> _bluetoothPairingRequest;
        private DevicesAdapter _devicesAdapter;

        private RecyclerView _recyclerView;
        private SwipeRefreshLayout _swipeRefreshLayout;

        private View _emptyView;
        private TextView _emptyText;
        private TextView _emptyTitle;

        protected DevicesFragment(TViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.Devices)
        {
                   _bindingManager = bindingManager;
        }

        public override string Title => Activity.GetFormat(Resource.String.Devices);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The receiver is registered here and unregistered in OnDestroy, so it listens for the
            // fragment's whole lifetime, not only while the view exists.
            IntentFilter filter = new IntentFilter(BluetoothDevice.ActionBondStateChanged);
            _bluetoothPairingRequest = new BluetoothPairingRequest<TViewModel>(this);
            Activity.RegisterReceiver(_bluetoothPairingRequest, filter);
        }

        public override void OnDestroy()
        {
            Activity.UnregisterReceiver(_bluetoothPairingRequest);
            base.OnDestroy();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _devicesAdapter = new DevicesAdapter(ViewModel);
            // Forwards the adapter's item-selected notifications to OnItemSelected, which
            // subclasses override.
            _bindingManager.AddBinding(new ItemSelectedEventBinding<DeviceItem>(_devicesAdapter, OnItemSelected));

            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresh_layout);
            _bindingManager.AddBinding(this, OnScanningDevices, ViewModel.IsScanningDevices);
            _bindingManager.AddBinding(new RefreshEventBinding(_swipeRefreshLayout, OnRefreshTriggered));

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.list);
            _recyclerView.AddItemDecoration(new CustomDividerItemDecoration(Context) { IncludeLastItem = true });
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            _recyclerView.SetAdapter(_devicesAdapter);
            _bindingManager.AddItemsBinding(_recyclerView, ViewModel.Devices);

            _emptyView = view.FindViewById(Resource.Id.empty_view);
            _emptyTitle = view.FindViewById<TextView>(Resource.Id.empty_view_title);
            _emptyTitle.Text = Title;
            _emptyText = view.FindViewById<TextView>(Resource.Id.empty_view_text);

            _bindingManager.AddBinding(this, OnBluetoothIsOnChanged, ViewModel.IsBluetoothOn);
            _bindingManager.AddBinding(this, OnBluetoothPermissionGranted, ViewModel.IsBluetoothPermissionGranted);

            // Execute runs the handler once right away, so the empty view reflects the initial
            // state before any collection change arrives.
            _bindingManager.AddBinding(new NotifyCollectionChangedEventBinding(ViewModel.Devices, OnDevicesCollectionChanged)).Execute();
        }

        public override void OnDestroyView()
        {
            // All bindings are added in OnViewCreated, so they are removed here to stop them from
            // updating views that are being destroyed.
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        protected virtual void OnItemSelected(DeviceItem deviceItem)
        {
        }

        private void OnRefreshTriggered()
        {
            ViewModel.RefreshDevices();
        }

        /// <summary>
        /// When a scan ends, the refresh spinner is cleared before UpdateStatus runs. This order
        /// matters because the empty-list check reads Refreshing and would otherwise keep the empty
        /// view hidden.
        /// </summary>
        private void OnScanningDevices(bool isScanning)
        {
            ScanStatusChanged(isScanning);
            if (!isScanning)
            {
                _swipeRefreshLayout.Refreshing = false;
                UpdateStatus();
            }
        }

        protected virtual void ScanStatusChanged(bool isScanning)
        {
        }

        protected int DiscoveredDeviceCount => ViewModel.Devices.Count;

        private void OnDevicesCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            UpdateStatus();
        }

        private void OnBluetoothIsOnChanged(bool isBluetoothOn)
        {
            UpdateStatus();
        }

        private void OnBluetoothPermissionGranted(bool? isGranted)
        {
            UpdateStatus();
        }

        private void CheckIfDevicesIsEmpty()
        {
            // The empty text appears only when there are zero devices and no refresh is running;
            // during a refresh the list stays visible even if it is empty.
            ShowEmptyView(Resource.String.EmptyViewDescription, ViewModel.Devices.Count == 0 && !_swipeRefreshLayout.Refreshing);
        }

        /// <summary>
        /// Picks the message by priority: Bluetooth off first, then denied permission, then an
        /// empty list.
        /// </summary>
        private void UpdateStatus()
        {
            if (!ViewModel.IsBluetoothOn)
            {
                ShowEmptyView(Resource.String.EmptyViewBluetoothOffDescription, true);
                return;
            }

            // A null permission value counts as granted; only an explicit false shows the
            // no-permission message.
            var isPermissionGranted = !ViewModel.IsBluetoothPermissionGranted.Value.HasValue || ViewModel.IsBluetoothPermissionGranted.Value.Value;
            if (!isPermissionGranted)
            {
                ShowEmptyView(Resource.String.EmptyViewBluetoothNoPermissionDescription, true);
                return;
            }

            CheckIfDevicesIsEmpty();
        }

        private void ShowEmptyView(int textId, bool show)
        {
            if (!show)
            {
                _emptyView.Visibility = ViewStates.Gone;
                _recyclerView.Visibility = ViewStates.Visible;
                return;
            }

            // The text is updated only when the empty view is shown; hiding the view leaves the
            // last text in place.
            _emptyText.Text = this.GetFormat(textId);
            _emptyView.Visibility = ViewStates.Visible;
            _recyclerView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Returns true when the device is already bonded. Otherwise it cancels the device refresh,
        /// waits 500 ms, starts bonding and returns false, so the caller stops and the work must be
        /// started again after bonding.
        /// </summary>
        public async Task<bool> CreateBond(BleDevice bleDevice)
        {
            if (!_bluetoothPairingRequest.IsBonded(bleDevice))
            {
                ViewModel.CancelRefreshDevices();
                await Task.Delay(500);

                _bluetoothPairingRequest.CreateBond(bleDevice);
                return false;
            }

            return true;
        }
    }
}
