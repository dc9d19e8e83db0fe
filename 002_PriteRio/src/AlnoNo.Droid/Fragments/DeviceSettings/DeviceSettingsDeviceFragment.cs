/*
 * Shows a device's settings as a list. In each row the value text follows the item's value and the
 * row's enabled state follows IsEnabled. Tapping an enabled row runs its command. OnCreate hands
 * the view model callbacks for picking a date and time, refreshing the title and removing a
 * Bluetooth bond. OnDestroy clears those callbacks and disconnects. The options menu leads to
 * direct control.
 */
using System;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels.DeviceSettings;
using AlnoNo.Views;

namespace AlnoNo.Droid.Fragments.DeviceSettings
{
    public class DeviceSettingsDeviceFragment : FragmentBase<DeviceSettingsDeviceViewModel>, IDeviceSettingsDeviceView
    {
        private readonly IViewService _viewService;
        private readonly BindingManager _bindingManager;

        public DeviceSettingsDeviceFragment(DeviceSettingsDeviceViewModel viewModel, IViewService viewService,
            BindingManager bindingManager)
            : base(viewModel, Resource.Layout.devicesettings_device_fragment)
        {
            _viewService = viewService;
            _bindingManager = bindingManager;
        }

        public override string Title => ViewModel.Device?.Name ?? this.GetFormat(Resource.String.device_settings);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;
            ViewModel.NavigationUid = Uid;
            ViewModel.SelectDateTimeAction = SelectDateTimeAsync;
            ViewModel.OnNameUpdatedAction = UpdateTitle;
            // The as-cast and the null-conditionals turn a missing device, or a native object that
            // is not a BluetoothDevice, into null before RemoveBond is called.
            ViewModel.OnUnboundDevice = device => BluetoothPairingRequest.RemoveBond(device?.Device?.NativeDevice as BluetoothDevice);
        }

        public override void OnDestroy()
        {
            // Clearing the callbacks stops the view model from holding delegates that refer to
            // this destroyed fragment, such as SelectDateTimeAsync and UpdateTitle.
            ViewModel.SelectDateTimeAction = null;
            ViewModel.OnNameUpdatedAction = null;
            ViewModel.OnUnboundDevice = null;
            ViewModel.Disconnect();

            base.OnDestroy();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.direct_control_menu, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.menuDirectControl)
            {
                ViewModel.NavigateToDirectControl();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var adapter = new ItemsAdapter<DeviceSettingsDeviceViewModel, DeviceSettingsDeviceItem>(ViewModel,
                ViewModel.Items, Resource.Layout.devicesettings_device_listitem, OnBindItem);
            // The selection binding is kept in the fragment's binding manager, and OnDestroyView
            // empties that manager. Taps are then no longer routed to OnItemSelected once the view
            // is gone.
            _bindingManager.AddBinding(new ItemSelectedEventBinding<DeviceSettingsDeviceItem>(adapter, OnItemSelected));
            adapter.Attach(view.FindViewById<RecyclerView>(Resource.Id.recyclerView));
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        private static void OnBindItem(ItemsViewHolder<DeviceSettingsDeviceItem> holder, DeviceSettingsDeviceItem item)
        {
            holder.SetText(Resource.Id.settingName, item.Text);
            // The value text starts from the item's ToString, and SetText hides the view when that
            // text is null.
            var valueView = holder.SetText(Resource.Id.settingValue, item.ToString());

            if (item.Value != null)
            {
                // When the item has a value, each change to it rewrites the text from ToString.
                // This binding sits in the holder's own manager, which the holder empties in
                // DoUnbind.
                holder.BindingManager.AddBinding<object>(valueView, _ => valueView.Text = item.ToString(), item.Value);
            }

            // Execute runs this binding once while the row is bound, so Enabled reflects the
            // current IsEnabled at that moment.
            holder.BindingManager.AddBinding(holder.ItemView, (v, isEnabled) => v.Enabled = isEnabled, item.IsEnabled).Execute();
        }

        private static void OnItemSelected(DeviceSettingsDeviceItem item)
        {
            // A tap does nothing unless the item is enabled and its command exists and can
            // execute. The comparison with true also treats a null command as not executable.
            if (item.IsEnabled.Value && item.Command?.CanExecute(null) == true)
            {
                item.Command.Execute(null);
            }
        }

        private async Task<DateTime?> SelectDateTimeAsync(string title)
        {
            // A single DateTime.Now seeds both pickers, so the date and the time start from the
            // same moment.
            var now = DateTime.Now;
            var date = await _viewService.PickDateAsync(new DatePickerViewModel { Title = title, InitialDate = now });
            // Cancelling the date picker returns null without ever showing the time picker.
            if (date == null)
            {
                return null;
            }

            // The time dialog reports through callbacks, so a TaskCompletionSource turns the pick
            // or the dismissal into one awaitable result.
            var tcs = new TaskCompletionSource<DateTime?>();
            // Picking a time completes the task with the chosen date at midnight plus that time.
            // For example, a chosen date with 14:30 gives 14:30 on that day.
            var timePicker = new TimePickerDialog(Context, true, true)
            {
                Title = title,
                Time = new ObservableObject<TimeSpan>(now.TimeOfDay, time => tcs.TrySetResult(date.Value.Date + time))
            };
            // Dismissal completes the task with null. Because only the first TrySetResult takes
            // effect, a dismissal that follows a pick keeps the picked value.
            timePicker.DismissEvent += (sender, e) => tcs.TrySetResult(null);
            timePicker.Show();

            return await tcs.Task;
        }
    }
}
