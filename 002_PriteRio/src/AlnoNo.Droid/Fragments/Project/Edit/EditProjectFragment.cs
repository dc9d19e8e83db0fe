/*
 * Each channel tab replaces the child container with a new channel fragment for that index. Both
 * tabs are hidden when the clock has fewer than two channels. The selected channel is a field, so
 * it survives view recreation. The menu uploads the project, pastes programs into the current
 * channel or opens the project settings. Back is offered to the channel fragment first.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project.Edit
{
    /// <summary>
    /// Edits a project: a tab for each channel shows its programs as a list and as a graph.
    /// </summary>
    public class EditProjectFragment : FragmentBase<ProjectViewModel>
    {
        private readonly BindingManager _bindingManager;
        private readonly FragmentFactory _fragmentFactory;
        private readonly List<View> _tabViews = new List<View>();
        /// <summary>
        /// Index of the shown channel, 0 by default; it is also the parameter for pasting.
        /// </summary>
        private int _channel;

        public EditProjectFragment(ProjectViewModel viewModel, BindingManager bindingManager,
            FragmentFactory fragmentFactory)
            : base(viewModel, Resource.Layout.edit_project_fragment)
        {
            _bindingManager = bindingManager;
            _fragmentFactory = fragmentFactory;
        }

        public override string Title => ViewModel.Project?.Name;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Needed so that Android calls OnCreateOptionsMenu and the project menu is built.
            HasOptionsMenu = true;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.edit_project_menu, menu);

            _bindingManager.AddBinding(menu.FindItem(Resource.Id.menuUpload), ViewModel.UploadCommand);
            // The int parameter carries the channel that is current when the menu is built.
            // OnOptionsItemSelected reads _channel again when the item is tapped.
            _bindingManager.AddBinding(menu.FindItem(Resource.Id.menuPaste), ViewModel.PasteProgramsCommand, _channel);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuUpload:
                    ViewModel.UploadCommand.Execute();
                    return true;

                case Resource.Id.menuPaste:
                    // Pastes into the channel whose tab is currently selected.
                    ViewModel.PasteProgramsCommand.Execute(_channel);
                    return true;

                case Resource.Id.menuProjectSettings:
                    NavigationService.NavigateTo(NavigationId.ProjectSettings);
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var command = new Command<int>(OnTabClicked);
            // With a ClockChannelCount of 0 or 1 both tabs pass isHidden, so the tab row
            // disappears and channel 0 is shown alone.
            var isSingleChannel = ViewModel.ClockSettings.ClockChannelCount < 2;
            // OnViewCreated can run again on the same instance. Clearing keeps the list positions
            // equal to the channel indexes.
            _tabViews.Clear();
            SetupTab(view, Resource.Id.tabLayoutTab1TextView, 0, Resource.String.settingChannel1, command, isSingleChannel);
            SetupTab(view, Resource.Id.tabLayoutTab2TextView, 1, Resource.String.settingChannel2, command, isSingleChannel);

            // The view is rebuilt on the channel that was last selected, not on channel 1.
            ShowChannel(_channel);
        }

        public override void OnDestroyView()
        {
            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        public override bool OnBackPressed()
        {
            var channelFragment = ChildFragmentManager.FindFragmentById(Resource.Id.fragment_container) as FragmentBase;

            // A child that handles back consumes it. If no FragmentBase child is found or it
            // declines, the base handles the press.
            return channelFragment?.OnBackPressed() == true || base.OnBackPressed();
        }

        private void SetupTab(View view, int viewId, int channel, int textId, Command<int> command, bool isHidden)
        {
            var textView = view.FindViewById<TextView>(viewId);
            textView.Text = this.GetFormat(textId);
            textView.Visibility = isHidden ? ViewStates.Gone : ViewStates.Visible;
            _bindingManager.AddBinding(textView, command, channel);
            _tabViews.Add(textView);
        }

        private void OnTabClicked(int channel)
        {
            // Tapping the selected channel again does not recreate its fragment.
            if (channel != _channel)
            {
                ShowChannel(channel);
            }
        }

        private void ShowChannel(int channel)
        {
            _channel = channel;
            for (var i = 0; i < _tabViews.Count; i++)
            {
                _tabViews[i].Selected = i == channel;
            }

            // A new channel fragment is created on every switch, so its state starts fresh.
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.fragment_container, _fragmentFactory.CreateProjectChannelFragment(channel))
                .Commit();
        }
    }
}
