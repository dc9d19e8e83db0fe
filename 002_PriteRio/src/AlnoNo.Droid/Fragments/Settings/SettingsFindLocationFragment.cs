/*
 * Lets the user search for a city by name and shows the current location or the chosen city on a
 * map. Submitting a query runs the view model's find command. When the results change, the first
 * result is selected and the map moves to it. Once the map is ready it triggers a current-location
 * lookup. The accept menu item is bound to the accept command and disabled while the search field
 * holds text, and collapsing the search view closes the screen. Bindings are added in
 * OnViewCreated and OnCreateOptionsMenu and all removed in OnDestroyView.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using Java.Interop;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Services;
using AlnoNo.ViewModels.Settings;
using Object = Java.Lang.Object;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SettingsFindLocationFragment : FragmentBase<SettingsFindLocationViewModel>,
                                                IOnMapReadyCallback,
                                                MenuItemCompat.IOnActionExpandListener,
                                                SearchView.IOnQueryTextListener
    {
        private readonly BindingManager _bindingManager;
        /// <summary>
        /// Null until OnMapReady; location updates that arrive before then are dropped by
        /// UpdateMapLocation.
        /// </summary>
        private GoogleMap _map;
        /// <summary>
        /// At most one city marker exists; the old one is removed before the camera moves.
        /// </summary>
        private Marker _marker;
        private TextView _locationText;
        private IMenuItem _acceptMenuItem;

        #region Constructors

        public SettingsFindLocationFragment(SettingsFindLocationViewModel viewModel, BindingManager bindingManager)
            : base(viewModel, Resource.Layout.fragment_settings_findlocation)
        {
            _bindingManager = bindingManager;
        }

        #endregion

        #region Overrides of AndroidX.Fragment.App.Fragment

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag OnCreateOptionsMenu is not called for the fragment.
            HasOptionsMenu = true;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);

            inflater.Inflate(Resource.Menu.menu_settings_findlocation, menu);
            _acceptMenuItem = menu.FindItem(Resource.Id.settingFindLocationAccept);
            _bindingManager.AddBinding(_acceptMenuItem, ViewModel.AcceptCommand);

            var searchItem = menu.FindItem(Resource.Id.settingFindLocationSearch);
            // The search field opens expanded; collapsing it later closes this fragment.
            searchItem.ExpandActionView();
            MenuItemCompat.SetOnActionExpandListener(searchItem, this);

            var searchView = MenuItemCompat.GetActionView(searchItem).JavaCast<SearchView>();
            searchView.SetOnQueryTextListener(this);
            searchView.QueryHint = this.GetFormat(Resource.String.SettingsTextSearchHint);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.settingFindLocationAccept:
                    ViewModel.AcceptCommand.Execute();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnDestroyView()
        {
            // Drops the bindings from both the view setup and the menu setup, so the view model no
            // longer calls into the destroyed view.
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var mapFragment = (SupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.fragmentSettingsFindLocationMap);
            // The map arrives later through OnMapReady.
            mapFragment.GetMapAsync(this);

            _locationText = view.FindViewById<TextView>(Resource.Id.textSettingsFindLocationCity);
            _locationText.Text = this.GetFormat(Resource.String.SettingsTextSearchResults);

            _bindingManager.AddBinding(this, OnCityChanged, ViewModel.CitySelected);
            _bindingManager.AddBinding(this, OnCurrentLocationChanged, ViewModel.CurrentLocation);

            _bindingManager.AddBinding(this, OnDisplaySearchResults, ViewModel.DisplaySearchResults)
                           .Execute();

            _bindingManager.AddBinding(this, OnCityResultsChanged, ViewModel.CityResults);
        }

        #endregion

        private void OnCityResultsChanged(SettingsFindLocationFragment target, ObservableCollection<City> collection)
        {
            // An empty result set gives null, which resets the label to the search-results text
            // and passes null to UpdateSelectedCity.
            var city = collection.FirstOrDefault();
            OnCityChanged(city);
            ViewModel.UpdateSelectedCity(city);
        }

        private void OnDisplaySearchResults(bool isDisplay)
        {
            // The flag itself is ignored; any change only makes the accept command re-evaluate
            // whether it can run.
            ViewModel.AcceptCommand.ChangeCanExecute();
        }

        private void OnCurrentLocationChanged(GeoCoordinate currentLocation)
        {
            if (currentLocation != null)
            {
                if (_map != null)
                {
                    // The my-location layer is turned on only once a location is known and the map
                    // exists.
                    _map.MyLocationEnabled = true;
                }

                // The current location moves the camera but places no marker.
                UpdateMapLocation(new LatLng(currentLocation.Latitude, currentLocation.Longitude), isCurrentLocation: true);
            }
        }

        private void OnCityChanged(City city)
        {
            if (city != null)
            {
                _locationText.Text = city.ToString();
                UpdateMapLocation(new LatLng(city.Latitude, city.Longitude), city.IsCurrentLocation);
            }
            else
            {
                _locationText.Text = this.GetFormat(Resource.String.SettingsTextSearchResults);
            }
        }

        #region Implementation of IOnMapReadyCallback

        void IOnMapReadyCallback.OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            _map.BuildingsEnabled = true;
            // The lookup starts only after the map exists, so the position it finds can be shown.
            ViewModel.FindCurrentLocationCommand.Execute();
        }

        private void UpdateMapLocation(LatLng location, bool isCurrentLocation)
        {
            if (_map == null)
            {
                return;
            }

            if (_marker != null)
            {
                _marker.Remove();
                _marker = null;
            }

            // Zoom level 15 is used for both cities and the current location.
            _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(location, 15));

            if (!isCurrentLocation)
            {
                // The marker title comes from the view model's selected city, not from the
                // location passed in; with no selection, no marker is placed.
                var city = ViewModel.CitySelected.Value;
                if (city != null)
                {
                    _marker = _map.AddMarker(new MarkerOptions().SetPosition(location).SetTitle(city.ToString()));
                }
            }
        }

        #endregion Implementation of IOnMapReadyCallback

        #region Implementation of IMenuItemOnActionExpandListener

        bool MenuItemCompat.IOnActionExpandListener.OnMenuItemActionCollapse(IMenuItem item)
        {
            // Collapsing the search view closes this screen; returning true lets the collapse go
            // ahead.
            NavigationService.Close(Uid, CloseBehaviour.CloseActive);
            return true;
        }

        bool MenuItemCompat.IOnActionExpandListener.OnMenuItemActionExpand(IMenuItem item)
        {
            return true;
        }

        #endregion Implementation of IMenuItemOnActionExpandListener

        #region Implementation of ISearchViewOnQueryTextListener

        bool SearchView.IOnQueryTextListener.OnQueryTextChange(string newText)
        {
            var hasText = !string.IsNullOrEmpty(newText);
            // Accept is disabled while the field holds text, so an unsubmitted query cannot be
            // accepted; clearing the field enables it again.
            _acceptMenuItem.SetEnabledEx(!hasText);
            return true;
        }

        bool SearchView.IOnQueryTextListener.OnQueryTextSubmit(string query)
        {
            if (!string.IsNullOrEmpty(query))
            {
                // Empty submissions are ignored, and the keyboard is hidden only after a real
                // search.
                ViewModel.FindLocationCommand.Execute(query);
                HideKeyboard();
            }

            return true;
        }

        #endregion Implementation of ISearchViewOnQueryTextListener
    }
}
