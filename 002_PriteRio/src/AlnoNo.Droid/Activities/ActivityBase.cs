/*
 * Base activity that applies the app theme, registers itself with the shared platform navigation
 * service for its lifetime, and gives each instance a stable Guid. Back presses pass through a
 * fixed chain of hooks: subclass special handling first, then the topmost fragment, then subclass
 * navigation. Only when none of them handles the press does it notify the navigation service, pop
 * the fragment back stack, and finish once no fragments remain. The navigation service must be
 * fetched in OnCreate before any back press or OnDestroy reaches it.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Views;
using AlnoNo.Droid.Fragments;
using AlnoNo.Droid.Services;

namespace AlnoNo.Droid.Activities
{
    public abstract class ActivityBase : AppCompatActivity, Views.IView
    {
        /// <summary>
        /// Cached identifier; null until Uid is first read, then fixed for the life of this
        /// instance.
        /// </summary>
        private Guid? _uid;

        protected IPlatformNavigationService NavigationService { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The theme is set before base.OnCreate so it is in place before any view is inflated.
            SetTheme(Resource.Style.AlphaTheme);
            
            base.OnCreate(savedInstanceState);

            // The service is taken from the shared object provider and told about this activity;
            // OnDestroy makes the matching call.
            NavigationService = App.ObjectProvider.PlatformNavigationService.Value;
            NavigationService.OnCreate(this); 
        }
        
        public Guid Uid 
        { 
            get 
            {
                // The value is computed once: from the intent's "Uid" extra if present, otherwise
                // a fresh random Guid.
                if(!_uid.HasValue)
                {
                    var extras = Intent.Extras;

                    if(extras != null)
                    {
                        // The extra must hold exactly 16 bytes, since the Guid(byte[]) constructor
                        // throws on any other length.
                        var uidBytes = extras.GetByteArray("Uid");

                        if(uidBytes != null)
                        {
                            _uid = new Guid(uidBytes);
                        }
                    }

                    // No extras or no "Uid" entry means a new Guid, so two activities started
                    // without the extra get different ids.
                    if(!_uid.HasValue)
                    {
                        _uid = Guid.NewGuid();                        
                    }
                }

                return _uid.Value;
            } 
            set
            {
                // Uid is read-only from outside; it can only come from the launching intent or be
                // generated.
                throw new NotSupportedException("Setting Uid is not supported.");
            }
        }

        public virtual void OnBackButtonActive()
        {
            
        }

        public virtual void OnBackButtonInactive()
        {
            
        }

        /// <summary>
        /// Requires the current layout to contain a view with id Toolbar; it becomes the support
        /// action bar with title and up/home button shown.
        /// </summary>
        protected virtual AndroidX.AppCompat.Widget.Toolbar SetupToolbar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.Toolbar);
            SetSupportActionBar(toolbar);

            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            return toolbar;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after base.OnDestroy, mirroring the registration made in OnCreate.
            NavigationService.OnDestroy(this); 
        }

        protected virtual bool SendBackPressToFragment()
        {
            // Only the last fragment in the manager's list is asked; no fragment, or one that
            // isn't a FragmentBase, means the press is not consumed.
            var fragment = SupportFragmentManager.Fragments.LastOrDefault();
            
            if(fragment == null)
            {
                return false;
            }

            var fragmentBase = fragment as FragmentBase;

            if(fragmentBase == null)
            {
                return false;
            }

            return fragmentBase.OnBackPressed();
        }
        
        protected virtual bool OnSpecialBackPressed()
        {
            return false;
        }

        protected virtual bool OnNavigateOnBackPressed()
        {
            return false;
        }

        /// <summary>
        /// Each hook that returns true ends handling, in this order: special handling, topmost
        /// fragment, subclass navigation.
        /// </summary>
        public override void OnBackPressed()
        {
            if(OnSpecialBackPressed())
            {
                return;
            }
            
            if(SendBackPressToFragment())
            {
                return;
            }

            if(OnNavigateOnBackPressed())
            {
                return;
            }

            // The navigation service is notified before the default back handling pops the back
            // stack.
            NavigationService.OnLeave();

            base.OnBackPressed();

            // If fragments are still shown after the pop, the activity stays open; an empty
            // fragment list finishes it.
            if(SupportFragmentManager.Fragments.Count > 0)
            {
                return;
            }
            else
            {
                Finish();
            }
        }

        public virtual void OnFragmentCreate(AndroidX.Fragment.App.Fragment fragment)
        {

        }

        public virtual void OnFragmentDestroy(AndroidX.Fragment.App.Fragment fragment)
        {

        }

        public virtual void OnNavigatedTo(AndroidX.Fragment.App.Fragment fragment)
        {
            
        }

        protected override bool OnPrepareOptionsPanel(View view, IMenu menu)
        {
            // When the menu is a MenuBuilder, icons are made visible on overflow items as well.
            var menuBuilder = menu as AndroidX.AppCompat.View.Menu.MenuBuilder;

            if(menuBuilder != null)
            {
                menuBuilder.SetOptionalIconsVisible(true);
            }

            return base.OnPrepareOptionsPanel(view, menu);
        }
    }
}
