/*
 * Shows a custom city row whose checkbox and frame both open a popup of actions. The popup's
 * delete entry is enabled only when the view model's delete command accepts the bound city.
 * Clicking the frame builds the popup and marks the frame and checkbox as active. Dismissing the
 * popup clears both and drops the popup's handlers. Ticking the box while the frame is not
 * selected runs the same click path, and choosing delete runs the command on the bound city value.
 */
using System;
using Android.Views;
using Android.Widget;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Settings;
using View = Android.Views.View;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingCustomCityViewHolder : SettingViewHolder
    {
        private readonly CheckBox _actionsCheckBox;
        private readonly View _actionsFrame;

        #region Constructors
        
        public SettingCustomCityViewHolder(SettingsViewModel viewModel, View itemView)
            : base(viewModel, itemView)
        {
            _actionsCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.settingsOptionCheckBox);
            // These handlers are attached once per holder rather than on every bind, so Dispose is
            // where they are detached.
            _actionsCheckBox.CheckedChange += OnActionsCheckedChanged;

            _actionsFrame = itemView.FindViewById(Resource.Id.settingsOptionFrame);
            _actionsFrame.Click += OnActionsOptionsClicked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _actionsFrame.Click -= OnActionsOptionsClicked;
                _actionsCheckBox.CheckedChange -= OnActionsCheckedChanged;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void OnActionsOptionsClicked(object sender, EventArgs e)
        {
            // A new popup is built on every click, so its handlers are detached again when that
            // popup is dismissed.
            var popupMenu = new ActionsPopupMenu(ItemView.Context, _actionsFrame, Resource.Menu.menu_settings_cityoptions);
            var deleteAction = popupMenu.GetMenuItem(Resource.Id.deleteAction);
            // The delete entry may be missing from the menu; the null check then skips enabling
            // it.
            deleteAction?.SetEnabledEx(CanDelete());

            popupMenu.Dismissed += OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked += OnActionsOptionsPopupItemClicked;

            popupMenu.Show();
            // Selected must be set before Checked: the CheckedChange handler then sees the frame
            // selected and does not simulate a second click that would open another popup.
            _actionsFrame.Selected = true;
            _actionsCheckBox.Checked = true;
        }

        private void OnActionsCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // A user tick opens the popup by simulating a frame click; the Selected check stops
            // the loop when the click handler itself ticks the box.
            if (e.IsChecked && !_actionsFrame.Selected)
            {
                _actionsFrame.CallOnClick();
            }
        }

        private void OnActionsOptionsPopupDismissed(object sender, EventArgs e)
        {
            // Unticking raises CheckedChange with IsChecked false, which the checkbox handler
            // ignores.
            _actionsCheckBox.Checked = false;
            _actionsFrame.Selected = false;

            var popupMenu = (ActionsPopupMenu) sender;
            popupMenu.Dismissed -= OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked -= OnActionsOptionsPopupItemClicked;
        }

        private void OnActionsOptionsPopupItemClicked(object sender, int itemId)
        {
            if (itemId == Resource.Id.deleteAction)
            {
                OnDelete();
            }
        }

        private bool CanDelete()
        {
            // False when the bound item is not city setting data, which leaves the delete entry
            // disabled.
            return BoundItem is ISettingData<City> settingData && ViewModel.DeleteCustomCityCommand.CanExecute(settingData.Value);
        }

        private void OnDelete()
        {
            if (BoundItem is ISettingData<City> settingData)
            {
                ViewModel.DeleteCustomCityCommand.Execute(settingData.Value);
            }
        }

        #endregion Private Methods
    }
}
