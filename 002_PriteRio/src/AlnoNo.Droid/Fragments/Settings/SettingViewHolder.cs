/*
 * Base holder for setting rows: fills the name and value labels from the item, derives the enabled
 * and clickable state, and rebinds whenever the bound item reports a value change. Subclasses
 * extend DoBind, DoUnbind and SetEnabled and opt into row selection through CanHandleSelection.
 */
using Android.Views;
using Android.Widget;
using AlnoNo.Components.Settings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Settings;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingViewHolder : ItemViewHolder<SettingsViewModel, ISettingData>
    {
        private readonly TextView _nameView;
        private readonly TextView _valueView;

        #region Constructors

        public SettingViewHolder(SettingsViewModel viewModel, View itemView)
            : base(viewModel, itemView)
        {
            _nameView = itemView.FindViewById<TextView>(Resource.Id.settingName);
            _valueView = itemView.FindViewById<TextView>(Resource.Id.settingValue);
        }

        #endregion

        public virtual bool CanHandleSelection => false;

        public virtual void HandleSelection()
        {
        }

        #region Overrides of ItemViewHolder<ISettingData>

        public override void DoBind(ISettingData item)
        {
            // Whether the row can be edited depends on expert mode, read from the view model at
            // bind time.
            SetEnabled(item.IsChangeable(ViewModel.IsExpertMode));
            ItemView.Clickable = item.SelectType != SelectType.None;
            _nameView.Text = item.Name;
            _valueView.Text = item.ToString();
            // An empty value string hides the value label entirely.
            _valueView.Visibility = string.IsNullOrEmpty(_valueView.Text) ? ViewStates.Gone : ViewStates.Visible;

            item.ValueChanged += OnValueChanged;
        }

        public override void DoUnbind()
        {
            // This relies on BoundItem still being the item bound last, so the subscription made
            // in DoBind is the one removed.
            BoundItem.ValueChanged -= OnValueChanged;
        }

        #endregion

        public virtual void SetEnabled(bool isEnabled)
        {
            _nameView.Enabled = isEnabled;
            _valueView.Enabled = isEnabled;
        }

        public override void Rebind()
        {
            if (BoundItem != null)
            {
                // Unbinding first keeps a single ValueChanged subscription; binding again without
                // it would add another handler on every change.
                DoUnbind();
                DoBind(BoundItem);
            }
        }

        private void OnValueChanged(ISettingData settingData)
        {
            Rebind();
        }
    }
}
