/*
 * Binds boolean settings to a switch, reading the value on bind and writing it back when the
 * switch flips. Selecting the row toggles the switch, which raises CheckedChange and so stores the
 * new value through the same handler.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AlnoNo.Components.Settings;
using AlnoNo.ViewModels.Settings;
using SwitchCompat = AndroidX.AppCompat.Widget.SwitchCompat;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingOnOffViewHolder : SettingViewHolder
    {
        private readonly SwitchCompat _onOffSwitch;

        #region Constructors

        public SettingOnOffViewHolder(SettingsViewModel viewModel, View itemView)
            : base(viewModel, itemView)
        {
            _onOffSwitch = itemView.FindViewById<SwitchCompat>(Resource.Id.settingOn);
        }

        #endregion

        #region Overrides of SettingViewHolder

        public override bool CanHandleSelection => true;

        public override void HandleSelection()
        {
            // While bound, flipping Checked raises CheckedChange, so the change reaches the
            // setting through OnOffSwitchChanged.
            _onOffSwitch.Checked = !_onOffSwitch.Checked;
        }

        public override void DoBind(ISettingData item)
        {
            base.DoBind(item);
            switch (item)
            {
                case SettingEntry<bool> settingEntry:
                    // Entries expose their value through GetValue and plain setting data converts
                    // by cast; any other item leaves the switch as it was.
                    _onOffSwitch.Checked = (bool) settingEntry.GetValue();
                    break;

                case SettingData<bool> settingData:
                    _onOffSwitch.Checked = (bool) settingData;
                    break;
            }

            // The handler is attached only after the switch is set from the item, so binding does
            // not write the value back; DoUnbind removes it so a recycled holder stops writing to
            // its old item.
            _onOffSwitch.CheckedChange += OnOffSwitchChanged;
        }

        public override void DoUnbind()
        {
            _onOffSwitch.CheckedChange -= OnOffSwitchChanged;
            base.DoUnbind();
        }

        #endregion

        #region Private Methods

        private void OnOffSwitchChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (BoundItem is SettingEntry<bool> settingEntry)
            {
                settingEntry.SetValue(e.IsChecked);
            }
            else if (BoundItem is SettingData<bool> settingData)
            {
                settingData.Value = e.IsChecked;
            }
        }

        public override void SetEnabled(bool isEnabled)
        {
            base.SetEnabled(isEnabled);
            // The switch follows the enabled state as well, so a setting that cannot be changed
            // cannot be toggled.
            _onOffSwitch.Enabled = isEnabled;
        }

        #endregion
    }
}
