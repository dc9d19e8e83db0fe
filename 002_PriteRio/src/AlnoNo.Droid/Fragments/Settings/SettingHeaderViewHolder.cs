/*
 * Binds a header row by writing the item's text form, taken from AsText rather than its name, into
 * a single label. Unlike the setting row holders, it takes no view model.
 */
using Android.Views;
using Android.Widget;
using AlnoNo.Components.Settings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingHeaderViewHolder : ItemViewHolder<ISettingData>
    {
        private readonly TextView _textView;

        #region Constructors

        public SettingHeaderViewHolder(View itemView) : base(itemView)
        {
            _textView = itemView.FindViewById<TextView>(Resource.Id.settingHeaderName);
        }

        #endregion

        #region Overrides of ItemViewHolder<ISettingData>

        public override void DoBind(ISettingData item)
        {
            _textView.Text = item.AsText();
        }

        #endregion
    }
}
