/*
 * Shows the home screen, with three buttons that run the view model's navigation commands for
 * projects, devices and direct control. The buttons are bound through the binding manager when the
 * view is created, and all bindings are removed when the view is destroyed.
 */
using System;
using System.Windows.Input;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.ViewModels.Home;

namespace AlnoNo.Droid.Fragments.Home
{
    public class HomeFragment : FragmentBase<HomeViewModel>
    {
        private readonly BindingManager _bindingManager;

        private Button _projectsButton;
        private Button _devicesButton;
        private Button _directControlButton;

        public HomeFragment(HomeViewModel homeViewModel, BindingManager bindingManager)
            : base(homeViewModel, Resource.Layout.Home)
        {
                   _bindingManager = bindingManager;
        }

        public override string Title => Activity.GetFormat(Resource.String.Home);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _projectsButton = OnCreateNavigationButton(view, Resource.Id.button_projects, ViewModel.NavigateToProjectsCommand);
            _devicesButton = OnCreateNavigationButton(view, Resource.Id.button_devices, ViewModel.NavigateToDevicesCommand);
            _directControlButton = OnCreateNavigationButton(view, Resource.Id.button_direct_control, ViewModel.NavigateToDirectControlCommand);
        }

        public override void OnDestroyView()
        {
            // Removes the command bindings made in OnViewCreated before the base class tears the
            // view down.
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        /// <summary>
        /// Finds the button by id and binds it to the command only when one is given. The button is
        /// returned either way so it can be kept in a field.
        /// </summary>
        private Button OnCreateNavigationButton(View view, int viewId, ICommand command = null)
        {
            var button = view.FindViewById<Button>(viewId);
            if (command != null)
                _bindingManager.AddBinding(button, command);
            return button;
        }
    }
}
