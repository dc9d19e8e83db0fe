/*
 * Generic fragment base that ties a view model to the Android fragment lifecycle and inflates the
 * layout resource given to its constructor. Create and destroy are forwarded to the view model as
 * created and destroyed, and start and stop as appearing and disappearing. A hosting ActivityBase
 * is also told when the fragment is created and destroyed. Every resume pushes the fragment's
 * title, subtitle and home-as-up indicator to the activity's support action bar. Protected helpers
 * show or hide the soft keyboard through InputMethodManager.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Services;
using AlnoNo.ViewModels;
using AlnoNo.Views;

namespace AlnoNo.Droid.Fragments
{
    public abstract class FragmentBase<TViewModel> : FragmentBase, IView<TViewModel>
        where TViewModel : ViewModelBase
    {
        private readonly int _resourceId;

        protected FragmentBase(TViewModel viewModel, int resourceId)
        {
            // Kept only for OnCreateView, which inflates this layout id each time the view is
            // created.
            _resourceId = resourceId;

            ViewModel = viewModel;
        }

        /// <summary>
        /// Gets view model related to view.
        /// </summary>
        public TViewModel ViewModel { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Only an ActivityBase host is notified; under any other host this step is skipped,
            // but the view model is still told.
            if (Activity is ActivityBase activity)
            {
                activity.OnFragmentCreate(this);
            }

            ViewModel.OnViewCreated();
        }

        public override void OnDestroy()
        {
            // The activity and view model are notified before base.OnDestroy, which unregisters
            // the fragment from the navigation service.
            if (Activity is ActivityBase activity)
            {
                activity.OnFragmentDestroy(this);
            }

            ViewModel.OnViewDestroyed();
            base.OnDestroy();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself; the container only supplies layout parameters.
            return inflater.Inflate(_resourceId, container, false);
        }

        public override void OnStart()
        {
            base.OnStart();

            ViewModel.OnViewAppearing();
        }

        public override void OnStop()
        {
            // Disappearing is signalled before base.OnStop, the reverse of OnStart, where
            // appearing follows base.OnStart.
            ViewModel.OnViewDisappearing();
            base.OnStop();
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateTitle();
            UpdateToolbar();
        }

        protected virtual void ShowKeyboard(View view)
        {
            var imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(view, ShowFlags.Implicit);
        }

        protected virtual void HideKeyboard()
        {
            // Uses the window token of whichever view currently has focus in the activity; when
            // nothing is focused, the keyboard is left as it is.
            View view = Activity.CurrentFocus;
            if (view != null)
            {
                var imm = (InputMethodManager) Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        protected virtual void UpdateTitle()
        {
            if (Activity is ActivityBase activity)
            {
                // A null Title leaves the action bar untouched, subtitle included. Once a title is
                // set, a null SubTitle clears any subtitle left by a previous fragment.
                if (Title != null)
                {
                    activity.SupportActionBar.Title = Title;
                    if (SubTitle != null)
                    {
                        activity.SupportActionBar.Subtitle = SubTitle;
                    }
                    else
                    {
                        activity.SupportActionBar.Subtitle = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Read by UpdateToolbar: 0 selects the back-stack rule, a negative value leaves the
        /// toolbar untouched, and any other value is a drawable used as the up indicator.
        /// </summary>
        protected virtual int CustomHomeAsUpIndicatorResourceId => 0;

        protected virtual void UpdateToolbar()
        {
            if (Activity is ActivityBase activity)
            {
                var upStateDrawable = this.CustomHomeAsUpIndicatorResourceId;
                if (upStateDrawable < 0)
                    return;
                if (upStateDrawable != 0)
                {
                    activity.OnBackButtonActive();
                    activity.SupportActionBar.SetHomeAsUpIndicator(upStateDrawable);
                }
                else if (activity.SupportFragmentManager.BackStackEntryCount > 0)
                {
                    activity.OnBackButtonActive();
                    activity.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow_left);
                }
                else
                {
                    activity.OnBackButtonInactive();
                }
            }
        }

    }
}
