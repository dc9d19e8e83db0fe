/*
 * Feeds setting items to a RecyclerView, using each item's setting id as its view type to pick a
 * layout and a holder class for headers, custom cities, on/off switches or plain rows. Every
 * non-header row gets this adapter as its click listener. A click forwards the holder and item to
 * OnItemSelected and refreshes the previously and newly clicked positions. A sticky-header
 * decoration is served by finding the nearest header at or above a position and building a
 * detached header view. Two static helpers build item lists with inserted headers, one for basic
 * and advanced groups and one for the location page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Java.Interop;
using Java.Lang;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Settings;
using Object = System.Object;
using Plugin.CurrentActivity;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingsAdapter<TViewModel> : ObservableRecyclerViewAdapter<TViewModel, ISettingData, ItemViewHolder<ISettingData>>,
                                               IStickyHeaderAdapter,
                                               Android.Views.View.IOnClickListener
        where TViewModel : SettingsViewModel
    {
        /// <summary>
        /// Position of the last clicked row, -1 until the first click; it tells a later click which
        /// old row to refresh.
        /// </summary>
        private int _lastSelectedPosition = -1;

        public SettingsAdapter(TViewModel viewModel)
            : base(viewModel, null)
        {
            HasStableIds = false;
        }

        public override int GetItemViewType(int position)
        {
            var settingData = GetItem(position);
            // The setting id doubles as the view type, so items with equal ids share a layout and
            // holder kind; for example every CustomCity item gets the custom city layout.
            return (int) settingData.Id;
        }

        #region Overrides of ObservableRecyclerViewAdapter<Settings.SettingsViewModel, ISettingData,ItemViewHolder<ISettingData>>

        protected override int OnGetViewId(int viewType)
        {
            var settingId = (SettingId) viewType;

            switch (settingId)
            {
                case SettingId.Header:
                    return Resource.Layout.layout_settings_header;

                case SettingId.CustomCity:
                    return Resource.Layout.layout_settings_customcity_item;

                case SettingId.FindLocationByGPS:
                    return Resource.Layout.layout_settings_findlocationbygps_item;

                // These ids are listed again in CreateNewViewHolder; both lists must agree so each
                // holder finds the views it looks up in its layout.
                case SettingId.AskBeforePastePrograms:
                case SettingId.UseLocation:
                case SettingId.ExtRef:
                case SettingId.ExpertMode:
                case SettingId.HolidayMode:
                case SettingId.Synchronization:
                case SettingId.Random:
                case SettingId.CyclicSwitchingMode:
                case SettingId.LocationMethod:
                case SettingId.TimeZoneSummerTime:
                    return Resource.Layout.layout_settings_onoff_item;

                default:
                    return Resource.Layout.layout_settings_item;
            }
        }

        protected override ItemViewHolder<ISettingData> CreateNewViewHolder(View layout, int viewType)
        {
            var settingId = (SettingId) viewType;

            // Headers return before the click listener is set, so they take no clicks through this
            // adapter.
            if (settingId == SettingId.Header)
            {
                return new SettingHeaderViewHolder(layout);
            }

            layout.Clickable = true;
            // One listener serves all rows; OnViewSelected maps the clicked view back to its
            // position.
            layout.SetOnClickListener(this);

            switch (settingId)
            {
                case SettingId.AskBeforePastePrograms:
                case SettingId.UseLocation:
                case SettingId.ExtRef:
                case SettingId.ExpertMode:
                case SettingId.HolidayMode:
                case SettingId.Synchronization:
                case SettingId.Random:
                case SettingId.CyclicSwitchingMode:
                case SettingId.LocationMethod:
                case SettingId.TimeZoneSummerTime:
                    return new SettingOnOffViewHolder(ViewModel, layout);

                case SettingId.CustomCity:
                    return new SettingCustomCityViewHolder(ViewModel, layout);

                default:
                    return new SettingViewHolder(ViewModel, layout);
            }
        }

        #endregion Overrides of ObservableRecyclerViewAdapter<Settings.SettingsViewModel, ISettingData,ItemViewHolder<ISettingData>>

        #region Implementation of IOnClickListener

        void Android.Views.View.IOnClickListener.OnClick(View v)
        {
            OnViewSelected(v);
        }

        private void OnViewSelected(View v)
        {
            // The position is read from the view at click time, so it reflects any moves since the
            // row was bound.
            var position = RecyclerView.GetChildAdapterPosition(v);
            var settingData = GetItem(position);
            var holder = (ItemViewHolder<ISettingData>) RecyclerView.GetChildViewHolder(v);

            OnItemSelected(holder, settingData);

            // A repeated click on the same row still reaches OnItemSelected but skips the refresh.
            if (position == _lastSelectedPosition)
            {
                return;
            }

            if (_lastSelectedPosition >= 0)
            {
                // Refreshes the earlier row and the new one; for example, clicks on 3 then 5
                // notify rows 3 and 5 and store 5.
                NotifyItemChanged(_lastSelectedPosition);
            }

            NotifyItemChanged(position);
            _lastSelectedPosition = position;
        }

        #endregion Implementation of IOnClickListener

        #region Implementation of IStickyHeaderAdapter

        public bool IsHeader(int itemPosition)
        {
            var settingData = GetItem(itemPosition);
            return settingData.Id == SettingId.Header;
        }

        public int GetHeaderPositionForItem(int itemPosition)
        {
            // The walk starts at the position itself, so a header is its own header. With headers
            // at 0 and 4, item 6 gives 4, item 2 gives 0, and -1 comes back when no header
            // precedes the position.
            for (; itemPosition >= 0; itemPosition--)
            {
                var settingData = GetItem(itemPosition);
                if (settingData.Id == SettingId.Header)
                {
                    return itemPosition;
                }
            }

            return -1;
        }

        public View GetHeaderView(int headerPosition)
        {
            // A fresh header holder is created and bound on each call, outside the RecyclerView's
            // recycling.
            var viewHolder = CreateViewHolder(RecyclerView, (int) SettingId.Header).JavaCast<SettingHeaderViewHolder>();
            BindViewHolder(viewHolder, headerPosition);
            return viewHolder.ItemView;
        }

        public static IEnumerable<ISettingData> SettingsWithAdvancedHeaders(IEnumerable<ISettingData> settings)
        {
            // Copied to a list so headers can be inserted by index.
            var data = settings.ToList();
            // Only the sign of this index is used: if any non-advanced entry exists, the basic
            // header goes to the very top rather than before that entry.
            var basicHeaderIndex = data.FindIndex(x => x is SettingEntry {IsAdvanced: false});
            if (basicHeaderIndex >= 0)
            {
                data.Insert(0, new SettingsHeader(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetFormat(Resource.String.SettingsHeaderBasic)));
            }

            // This search runs after the first insert, so the index already counts the basic
            // header; for example [basic, basic, advanced] becomes [Basic header, basic, basic,
            // Advanced header, advanced].
            var advancedHeaderIndex = data.FindIndex(x => x is SettingEntry {IsAdvanced: true});
            if (advancedHeaderIndex >= 0)
            {
                data.Insert(advancedHeaderIndex, new SettingsHeader(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetFormat(Resource.String.SettingsHeaderAdvanced)));
            }

            return data;
        }

        public static IEnumerable<ISettingData> SettingsWithLocationHeaders(TViewModel viewModel, SettingEntry settingEntry, IEnumerable<ISettingData> settings)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            // Resulting order: GPS header, the first child of sub-settings level 1, custom city
            // header, the city entries or a hint row, the location-used header, then the given
            // settings.
            var data = new List<ISettingData>
                       {
                           new SettingsHeader(activity.GetFormat(Resource.String.SettingsHeaderFindLocationByGPS))
                       };
            var locationSetting = viewModel.GetSubSettings(settingEntry, 1)?.Children?.FirstOrDefault() as ISettingData;
            if (locationSetting != null)
            {
                // Ids are rewritten on the setting objects themselves so the adapter picks the GPS
                // and custom city layouts for them.
                locationSetting.Id = SettingId.FindLocationByGPS;
                data.Add(locationSetting);
            }
            var citySettings = viewModel.GetSubSettings(settingEntry, 2)?.Children;
            data.Add(new SettingsHeader(activity.GetFormat(Resource.String.SettingsHeaderCustomCity)));
            // A null or empty city list gets an empty-state row with two hint texts instead.
            if (citySettings?.Count > 0)
            {
                // Cast requires every child of level 2 to be city setting data.
                foreach (var citySetting in citySettings.Cast<ISettingData<City>>())
                {
                    citySetting.Id = SettingId.CustomCity;
                    data.Add(citySetting);
                }
            }
            else
            {
                data.Add(new SettingEmpty(activity.GetFormat(Resource.String.SettingsTextCustomCitiesHint1),
                                          activity.GetFormat(Resource.String.SettingsTextCustomCitiesHint2)));
            }

            data.Add(new SettingsHeader(activity.GetFormat(Resource.String.SettingsHeaderLocationUsed)));
            data.AddRange(settings);
            return data;
        }

        #endregion Implementation of IStickyHeaderAdapter
    }
}
