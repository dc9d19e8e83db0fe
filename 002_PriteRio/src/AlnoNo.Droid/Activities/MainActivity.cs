/*
 * Main launcher activity hosting a navigation drawer whose menu items map to navigation ids in the
 * shared navigation service. Drawer selections go through NavigateTo, which checks the chosen item
 * and requests navigation. When a fragment is shown, OnNavigatedTo maps its type back to a menu
 * item so the checked entry follows navigation from elsewhere. The toolbar switches between the
 * drawer hamburger and a back arrow through OnBackButtonActive and OnBackButtonInactive,
 * re-running SetupToolbar to restore the drawer toggle. Back presses first close an open drawer,
 * then fall back to the home screen before the activity is allowed to finish.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.DrawerLayout.Widget;
using Android.Views;
using AndroidX.AppCompat.App;
using Android.Content.PM;
using System;
using Google.Android.Material.Navigation;
using AndroidX.Core.View;
using AlnoNo.Services;
using System.Linq;
using AlnoNo.Droid.Fragments.Home;
using Android.Runtime;
using Plugin.Permissions;
using Android.Content.Res;

namespace AlnoNo.Droid.Activities
{
    [Activity(Label = "@string/app_name", Icon = "@mipmap/ic_launcher", Theme = "@style/AlphaTheme.Launcher", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, WindowSoftInputMode = SoftInput.AdjustPan)]
    public partial class MainActivity : ActivityBase, DrawerLayout.IDrawerListener
    {
        private DrawerLayout _drawerLayout;
        private ActionBarDrawerToggle _drawerToggle;
        private NavigationView _navigationView;
        /// <summary>
        /// The menu item currently shown as checked; null until the first navigation.
        /// </summary>
        private IMenuItem _currentNavigationItem;
        private AndroidX.AppCompat.Widget.Toolbar _toolbar;
        /// <summary>
        /// Guards against subscribing the toolbar navigation click handler more than once.
        /// </summary>
        private bool _isToolbarNavigationClickRegistered;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both plugins are initialised with this activity before any layout or navigation work
            // that may rely on them.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            SetContentView(Resource.Layout.Main);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.Drawer);
            _navigationView = FindViewById<NavigationView>(Resource.Id.NavigationView);
            _navigationView.NavigationItemSelected += OnNavigationItemSelected;
            
            _toolbar = SetupToolbar();

            // Home is opened only on a fresh start; after re-creation the fragment manager
            // restores the previous fragments.
            if (savedInstanceState == null)
            {
                NavigateToHome();
            }

            // The launch intent is passed to NavigateIntent on every creation, including
            // re-creation.
            NavigateIntent(Intent);
        }

        protected override AndroidX.AppCompat.Widget.Toolbar SetupToolbar()
        {
            var toolbar = base.SetupToolbar();
            
            // The toggle is created once; on later calls both listeners are removed first so
            // re-adding them doesn't register duplicates.
            if(_drawerToggle == null)
            {
                _drawerToggle = new ActionBarDrawerToggle(
                    this,
                    _drawerLayout,
                    toolbar,
                    Resource.String.DrawerLayoutDescriptionOpenDrawer,
                    Resource.String.DrawerLayoutDescriptionCloseDrawer);
            }
            else
            {
                _drawerLayout.RemoveDrawerListener(_drawerToggle);
                _drawerLayout.RemoveDrawerListener(this);
            }
            
            _drawerLayout.AddDrawerListener(_drawerToggle);
            _drawerLayout.AddDrawerListener(this);
            
            // The hamburger indicator is re-enabled and synced with the drawer's current open or
            // closed state.
            _drawerToggle.DrawerIndicatorEnabled = true;
            _drawerToggle.SyncState();

            return toolbar;
        }

        protected override void OnNewIntent(Intent intent)
        {
            // With SingleTop launch mode, intents for an already running instance arrive here
            // instead of creating a new activity.
            base.OnNewIntent(intent);

            NavigateIntent(intent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The drawer selection handler added in OnCreate is detached here.
            _navigationView.NavigationItemSelected -= OnNavigationItemSelected;
        }

        private void OnNavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            NavigateTo(e.MenuItem);
        }

        private void NavigateToHome()
        {
            var menuItem = _navigationView.Menu.FindItem(Resource.Id.MenuHome);
            NavigateTo(menuItem);
        }
        
        private void NavigateTo(IMenuItem menuItem)
        {
            // The item is checked before the switch, so an item id not listed below is still
            // marked checked even though no navigation happens.
            SetCurrentNavigationMenuItem(menuItem);
            
            switch (menuItem.ItemId)
            {
                case Resource.Id.MenuHome:
                    NavigationService.NavigateTo(NavigationId.Home);
                    break;
                case Resource.Id.MenuPrograms:
                    NavigationService.NavigateTo(NavigationId.ProgramUnits);
                    break;
                case Resource.Id.MenuCommands:
                    NavigationService.NavigateTo(NavigationId.Commands);
                    break;
                case Resource.Id.MenuProjects:
                    NavigationService.NavigateTo(NavigationId.Projects);
                    break;
                case Resource.Id.MenuDevices:
                    NavigationService.NavigateTo(NavigationId.Devices);
                    break;
                case Resource.Id.MenuRemoteControl:
                    NavigationService.NavigateTo(NavigationId.RemoteControl);
                    break;
                case Resource.Id.MenuWeekSimulation:
                    NavigationService.NavigateTo(NavigationId.WeekSimulation);
                    break;
                case Resource.Id.MenuAppSettings:
                    NavigationService.NavigateTo(NavigationId.AppSettings);
                    break;
                case Resource.Id.MenuHelp:
                    NavigationService.NavigateTo(NavigationId.Help);
                    break;
                case Resource.Id.MenuAbout:
                    NavigationService.NavigateTo(NavigationId.About);
                    break;
            }
        }

        public override void OnNavigatedTo(AndroidX.Fragment.App.Fragment fragment)
        {
            _drawerLayout.CloseDrawers();
            
            // Fragments whose type has no navigation id leave the checked item unchanged.
            if(NavigationService.TryGetNavigationId(fragment.GetType(), out var navigationId))
            {
                // Only Home, ProgramUnits, Commands and Projects map back to menu items; for
                // example a Devices fragment leaves itemId at 0 and the current check stays as it
                // was.
                var itemId = 0;

                switch(navigationId)
                {
                    case NavigationId.Home:
                        itemId = Resource.Id.MenuHome;
                        break;
                    case NavigationId.ProgramUnits:
                        itemId = Resource.Id.MenuPrograms;
                        break;
                    case NavigationId.Commands:
                        itemId = Resource.Id.MenuCommands;
                        break;
                    case NavigationId.Projects:
                        itemId = Resource.Id.MenuProjects;
                        break;
                }

                if(itemId != 0)
                {
                    var menuItem = _navigationView.Menu.FindItem(itemId);
                    SetCurrentNavigationMenuItem(menuItem);
                }
            }
        }

        private void SetCurrentNavigationMenuItem(IMenuItem menuItem)
        {
            // The old item is unchecked and the new one checked only when they differ; a null item
            // simply clears the check.
            if(menuItem != _currentNavigationItem)
            {
                _currentNavigationItem?.SetChecked(false);
                _currentNavigationItem = menuItem;
                _currentNavigationItem?.SetChecked(true);
            }
        }

        public override void OnBackButtonActive()
        {
            base.OnBackButtonActive();

            // The drawer indicator is hidden so the toolbar shows an up arrow, and its clicks are
            // routed to OnBackPressed.
            _drawerToggle.DrawerIndicatorEnabled = false;

            if(!_isToolbarNavigationClickRegistered)
            {
                _toolbar.NavigationClick += OnToolbarNavigationClick;
                _isToolbarNavigationClickRegistered = true;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The drawer toggle handles the item first while its indicator is enabled; otherwise
            // the home item acts as a back press.
            if (_drawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }
            else if(item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackButtonInactive()
        {
            base.OnBackButtonInactive();
            // The drawer indicator comes back, and the toolbar is set up again only if the
            // back-arrow handler had been attached.
            _drawerToggle.DrawerIndicatorEnabled = true;

            if (_isToolbarNavigationClickRegistered)
            {
                _toolbar.NavigationClick -= OnToolbarNavigationClick;
                _isToolbarNavigationClickRegistered = false;

                // Re-running SetupToolbar re-attaches the support action bar and re-syncs the
                // existing toggle without creating a new one.
                SetupToolbar();
            }
        }

        private void OnToolbarNavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
        {
            OnBackPressed();
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // The toggle is synced after the activity's state is restored so the indicator matches
            // whether the drawer is open.
            _drawerToggle.SyncState();
        }
        
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // The toggle receives configuration changes so its indicator stays consistent.
            _drawerToggle.OnConfigurationChanged(newConfig);
        }
        
        protected override bool OnSpecialBackPressed()
        {
            // An open start-side drawer consumes the back press by closing, before fragments or
            // navigation see it.
            if (_drawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                _drawerLayout.CloseDrawers();
                return true;
            }

            return base.OnSpecialBackPressed();
        }

        protected override bool OnNavigateOnBackPressed()
        {
            // With an empty back stack and a first fragment that isn't HomeFragment, back returns
            // to home instead of finishing the activity.
            if(SupportFragmentManager.BackStackEntryCount ==0 &&
               SupportFragmentManager.Fragments[0] as HomeFragment == null)
            {
                NavigateToHome();
                return true;
            }

            return base.OnNavigateOnBackPressed();
        }
        
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Results go to the permissions plugin first so its pending permission requests can
            // complete, then to the base handling.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        
        public void OnDrawerClosed(View drawerView)
        {
            // On close, the title and subtitle are restored from the topmost fragment when it is a
            // FragmentBase.
            var fragment = SupportFragmentManager.Fragments.LastOrDefault() as Fragments.FragmentBase;

            if(fragment != null)
            {
                SupportActionBar.Subtitle = fragment.SubTitle;
                SupportActionBar.Title = fragment.Title;
            }
        }

        public void OnDrawerOpened(View drawerView)
        {
            // While the drawer is open the subtitle is cleared and the title shows the DrawerTitle
            // string.
            SupportActionBar.Subtitle = string.Empty;
            SupportActionBar.Title = this.GetFormat(Resource.String.DrawerTitle);
        }

        /// <summary>
        /// Sliding and state changes need no handling; the listener is used only for open and
        /// close.
        /// </summary>
        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
            
        }

        public void OnDrawerStateChanged(int newState)
        {

        }
    }
}
