/*
 * Shows a device's direct-control items as a list: items whose value is a bool get a switch row,
 * all others a text row. Tapping a row or its switch goes through OnItemSelected, which flips a
 * bool value and runs the item's command. The selection binding sits in the fragment's binding
 * manager and is cleared in OnDestroyView. Per-row bindings go through each view holder's own
 * binding manager.
 */
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.DeviceSettings;
using AlnoNo.Views;

namespace AlnoNo.Droid.Fragments.DeviceSettings
{
    public class DirectControlDeviceFragment : FragmentBase<DirectControlDeviceViewModel>, IDirectControlDeviceView
    {
        private readonly BindingManager _bindingManager;

        public DirectControlDeviceFragment(DirectControlDeviceViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.directcontrol_device_fragment)
        {
            _bindingManager = bindingManager;
        }

        public override string Title => this.GetFormat(Resource.String.direct_control);

        public override string SubTitle => ViewModel.Device?.Name;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // LayoutSelector looks at the value the item holds when its row is laid out. A null
            // Value or a non-bool value falls back to the text row layout, which is also the
            // adapter's default.
            var adapter = new ItemsAdapter<DirectControlDeviceViewModel, DirectControlDeviceItem>(ViewModel,
                ViewModel.Items, Resource.Layout.directcontrol_device_listitem, OnBindItem)
            {
                LayoutSelector = item => item.Value?.Value is bool
                    ? Resource.Layout.directcontrol_device_switch_listitem
                    : Resource.Layout.directcontrol_device_listitem
            };
            _bindingManager.AddBinding(new ItemSelectedEventBinding<DirectControlDeviceItem>(adapter, OnItemSelected));
            adapter.Attach(view.FindViewById<RecyclerView>(Resource.Id.recyclerView));
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        private static void OnBindItem(ItemsViewHolder<DirectControlDeviceItem> holder, DirectControlDeviceItem item)
        {
            holder.SetText(Resource.Id.settingName, item.Text);

            var switchView = holder.Find<SwitchCompat>(Resource.Id.settingOn);
            if (switchView != null)
            {
                // Execute applies the current value at once. Only a boxed true checks the switch,
                // so a null or non-bool value leaves it off.
                holder.BindingManager.AddBinding(switchView, (v, value) => v.Checked = value is true, item.Value).Execute();
                holder.BindingManager.AddBinding(new ClickEventBinding(switchView, () =>
                {
                    OnItemSelected(item);
                    // The click may have flipped the switch by itself. Resetting it from
                    // item.Value keeps it in step with the model when OnItemSelected returned
                    // early and changed nothing.
                    switchView.Checked = item.Value.Value is true;
                }));
                holder.BindingManager.AddBinding(switchView, (v, isEnabled) => v.Enabled = isEnabled, item.IsEnabled).Execute();
            }
            else
            {
                // Text rows show item.ToString(). SetText fills it now, so the binding below is
                // not executed and only rewrites the text when Value changes.
                var valueView = holder.SetText(Resource.Id.settingValue, item.ToString());
                holder.BindingManager.AddBinding<object>(valueView, _ => valueView.Text = item.ToString(), item.Value);
            }

            // The whole row follows IsEnabled, and Execute applies the current state straight
            // away.
            holder.BindingManager.AddBinding(holder.ItemView, (v, isEnabled) => v.Enabled = isEnabled, item.IsEnabled).Execute();
        }

        private static void OnItemSelected(DirectControlDeviceItem item)
        {
            // A disabled item, a missing command or a command that cannot execute leaves the value
            // untouched. Nothing runs in any of these cases.
            if (!item.IsEnabled.Value || item.Command?.CanExecute(null) != true)
            {
                return;
            }

            // Bool values are flipped before the command runs, so the command sees the new state.
            // For example, false becomes true and then Execute is called.
            if (item.Value?.Value is bool isOn)
            {
                item.Value.SetValue(!isOn);
            }

            item.Command.Execute(null);
        }
    }
}
