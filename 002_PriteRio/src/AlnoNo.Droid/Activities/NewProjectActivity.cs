/*
 * Activity hosting the new-project flow, which owns a NewProjectViewModel for its lifetime and
 * opens the clock-type choice as its first step. It passes its own Uid to that step's view model
 * and notifies its view model when the view is created and destroyed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Fragments.Project.New;
using AlnoNo.Services;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Activities
{
    [Activity(Label = "New Project", WindowSoftInputMode = SoftInput.AdjustPan, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewProjectActivity : ActivityBase, Views.IView<NewProjectViewModel>
    {
        public NewProjectViewModel ViewModel { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The view model is assigned before base.OnCreate, so it is already set when the
            // activity registers with the navigation service.
            ViewModel = App.ObjectProvider.NewProjectViewModel.Value;

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NewProject);
            SetupToolbar();

            // Only on a fresh start is the first step shown; its view model receives this
            // activity's Uid as NavigationUid.
            if(savedInstanceState == null)
            {
                NavigationService.NavigateTo<NewProjectChooseClockTypeFragment>(
                NavigationId.NewProjectChooseClockType,
                view => 
                {
                    view.ViewModel.NavigationUid = Uid;
                });
            }

            ViewModel.OnViewCreated();
        }

        protected override void OnDestroy()
        {
            // The view model is told before base teardown, which unregisters the activity from
            // navigation.
            ViewModel.OnViewDestroyed();
            base.OnDestroy();
        }

        public override bool OnSupportNavigateUp()
        {
            // The toolbar's up arrow goes through the same back chain as the hardware back button.
            OnBackPressed();
            return true;
        }
    }
}
