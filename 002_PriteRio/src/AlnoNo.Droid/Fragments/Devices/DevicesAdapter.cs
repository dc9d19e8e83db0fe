/*
 * Binds the view model's device items into a RecyclerView and handles taps on rows and on each
 * row's actions control. DevicesAdapter makes every row clickable, with itself as the listener,
 * and creates one DeviceItemViewHolder per row. The holder fills the name, type texts and icon
 * from the item's BLE service configuration. A row tap raises the adapter's item-selected
 * notification, and a tap on a different row re-renders the old and new rows. The holder's check
 * box and actions frame together open a popup menu whose restore entry runs the view model's
 * restore command.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Ble;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Devices;

namespace AlnoNo.Droid.Fragments.Devices
{
    public class DeviceItemViewHolder : ItemViewHolder<DevicesAwareViewModelBase, DeviceItem>
    {
        /// <summary>
        /// Shared by all holders; DoBind treats a converted value of zero or less as meaning there
        /// is no icon for the type.
        /// </summary>
        private static readonly Converters.AmberDeviceTypeToResourceIdConverter _amberDeviceTypeToResourceIdConverter = new Converters.AmberDeviceTypeToResourceIdConverter();

        private readonly TextView _name;
        private readonly TextView _deviceName;
        private readonly TextView _deviceTypeName;
        private readonly ImageView _deviceTypeImage;

        private readonly CheckBox _actionsCheckBox;
        private readonly View _actionsFrame;

        public DeviceItemViewHolder(DevicesAwareViewModelBase viewModel, View itemView)
            : base(viewModel, itemView)
        {
            _name = itemView.FindViewById<TextView>(Resource.Id.name);
            _deviceName = itemView.FindViewById<TextView>(Resource.Id.device_name);
            _deviceTypeName = itemView.FindViewById<TextView>(Resource.Id.device_type_name);
            _deviceTypeImage = itemView.FindViewById<ImageView>(Resource.Id.device_type_image);

            _actionsCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.checkbox_actions);
            _actionsCheckBox.CheckedChange += OnActionsCheckedChanged;

            _actionsFrame = itemView.FindViewById(Resource.Id.frame_actions);
            _actionsFrame.Click += OnActionsOptionsClicked;
        }

        /// <summary>
        /// Detaches the two handlers attached in the constructor, so the views no longer call into
        /// a disposed holder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _actionsFrame.Click -= OnActionsOptionsClicked;
                _actionsCheckBox.CheckedChange -= OnActionsCheckedChanged;
            }

            base.Dispose(disposing);
        }

        public override void DoBind(DeviceItem item)
        {
            var amberDeviceType = (AmberDeviceType)item.BleDevice.ServiceConfiguration.Id;

            _name.Text = item.Name;
            _deviceName.Text = amberDeviceType.GetDeviceName();
            _deviceTypeName.Text = amberDeviceType.GetDeviceTypeName();

            var deviceTypeResourceId = _amberDeviceTypeToResourceIdConverter.Convert(amberDeviceType);
            // The else branch is needed because holders are reused: without it, a row whose type
            // has no icon would keep the icon of the item bound to it before.
            if (deviceTypeResourceId > 0)
                _deviceTypeImage.SetImageResource(deviceTypeResourceId);
            else
                _deviceTypeImage.SetImageResource(global::Android.Resource.Color.Transparent);
        }

        /// <summary>
        /// Opens the device popup anchored on the actions frame. Selected is set before Checked on
        /// purpose: setting Checked raises OnActionsCheckedChanged, which then sees the frame
        /// already selected and does not open a second popup.
        /// </summary>
        private void OnActionsOptionsClicked(object sender, EventArgs e)
        {
            var popupMenu = new ActionsPopupMenu(ItemView.Context, _actionsFrame, Resource.Menu.device);
            popupMenu.Dismissed += OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked += OnActionsOptionsPopupItemClicked;
            popupMenu.Show();

            _actionsFrame.Selected = true;
            _actionsCheckBox.Checked = true;
        }

        /// <summary>
        /// Lets a tap on the check box itself open the menu. When the box becomes checked and the
        /// frame is not selected, a frame click is simulated. Unchecking does nothing here, because
        /// the dismiss handler resets both controls.
        /// </summary>
        private void OnActionsCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                if (!_actionsFrame.Selected)
                    _actionsFrame.CallOnClick();
            }
        }

        /// <summary>
        /// Returns the check box and frame to their idle state and detaches from this popup
        /// instance, since every frame click creates a new popup.
        /// </summary>
        private void OnActionsOptionsPopupDismissed(object sender, EventArgs e)
        {
            _actionsCheckBox.Checked = false;
            _actionsFrame.Selected = false;

            var popupMenu = (ActionsPopupMenu)sender;
            popupMenu.Dismissed -= OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked -= OnActionsOptionsPopupItemClicked;
        }

        private void OnActionsOptionsPopupItemClicked(object sender, int itemId)
        {
            // Only the restore entry is handled; any other menu item id is ignored.
            if (itemId == Resource.Id.restore)
            {
                OnRestoreDevice();
            }
        }

        private void OnRestoreDevice()
        {
            ViewModel.RestoreDeviceCommand.Execute(BoundItem);
        }

        public void SetSelected(bool isSelected)
        {
            ItemView.Selected = isSelected;
        }
    }

    public class DevicesAdapter : ObservableRecyclerViewAdapter<DevicesAwareViewModelBase, DeviceItem, DeviceItemViewHolder>, View.IOnClickListener
    {
        /// <summary>
        /// Adapter position of the last tapped row, or -1 before any tap.
        /// </summary>
        private int _lastSelectedPosition = -1;

        public DevicesAdapter(DevicesAwareViewModelBase viewModel)
            : base(viewModel, null, Resource.Layout.DeviceItem)
        {
            HasStableIds = true;
        }

        /// <summary>
        /// Derives the stable id from the item's Guid. Zero is replaced by 1 and a negative value
        /// is negated, so ids stay positive. For example, a hash of -42 gives 42 and a hash of 0
        /// gives 1.
        /// </summary>
        protected override long GetItemId(DeviceItem item)
        {
            var id = GuidExtension.GetLeastSignificantHashCode(item.Id);
            if (id == default)
                id = 1;
            else if (id < 0)
                id = -id;

            return id;
        }

        protected override DeviceItemViewHolder CreateNewViewHolder(View layout, int viewType)
        {
            layout.Clickable = true;
            layout.SetOnClickListener(this);

            return new DeviceItemViewHolder(ViewModel, layout);
        }

        void View.IOnClickListener.OnClick(View v)
        {
            OnViewSelected(v);
        }

        private void OnViewSelected(View v)
        {
            var viewPosition = RecyclerView.GetChildAdapterPosition(v);
            var deviceItem = GetItem(viewPosition);
            var deviceHolder = (DeviceItemViewHolder)RecyclerView.GetChildViewHolder(v);

            OnItemSelected(deviceHolder, deviceItem);

            // The selection event above fires on every tap, but rows are re-rendered only when a
            // different row is tapped. For example, tapping row 3 after row 1 refreshes rows 1 and
            // 3 and stores 3.
            if (viewPosition == _lastSelectedPosition)
                return;

            if (_lastSelectedPosition >= 0)
                NotifyItemChanged(_lastSelectedPosition);

            NotifyItemChanged(viewPosition);

            _lastSelectedPosition = viewPosition;
        }
    }
}
