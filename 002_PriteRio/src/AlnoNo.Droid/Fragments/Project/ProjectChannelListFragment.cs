/*
 * Shows one channel's programs of a project in a RecyclerView and wires them to the
 * ProjectViewModel's per-channel collections and commands, each picked by the channel index given
 * at construction. The adapter raises mode changes for multi-select and for up/down reordering.
 * The handlers here open or close the matching action mode, hide or show the floating button, and
 * write the mode back to the view model, whose flags are also bound into the adapter. When the
 * clock supports calendar programs, the floating button opens an animated menu of new-program
 * actions instead of creating a week program directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using AndroidX.AppCompat.View;
using AndroidX.RecyclerView.Widget;

using Android.Animation;
using Android.OS;
using Android.Views;
using Android.Widget;

using Google.Android.Material.FloatingActionButton;

using AlnoNo.Bindings;
using AlnoNo.Droid.Activities;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.Services.View;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Projects;

using Java.Lang;
using Resource = AlnoNo.Droid.Resource;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelListFragment : FragmentBase<ProjectViewModel>, IDragDropListener<ItemViewHolder<ProgramItem>>,
            Android.Animation.Animator.IAnimatorListener, ITabChangedListener
    {
        /// <summary>
        /// Holds every binding this fragment makes; OnDestroyView removes all of them.
        /// </summary>
        private readonly BindingManager _bindingManager;
        /// <summary>
        /// Index into the view model's per-channel lists, such as ChannelsPrograms,
        /// ChannelsSelectedPrograms and the two mode lists.
        /// </summary>
        private readonly int _channelIdx;
        /// <summary>
        /// Bindings that live only while multi-select mode is on. They are kept apart so that
        /// leaving the mode removes just these.
        /// </summary>
        private readonly List<IBinding> _multiSelectableBindings;
        private RecyclerView _recyclerView;
        private ProjectChannelProgramsAdapter _adapter;
        private FloatingActionButton _fab;
        private List<ViewGroup> _fabChildren;
        private View _fabBackground;
        /// <summary>
        /// True from ShowFabMenu until HideFabMenu. OnAnimationEnd reads it to decide whether to
        /// collapse the menu views.
        /// </summary>
        private bool _isFabMenuShown;
        private ActionMode _multiSelectableActionMode;
        private ActionMode _upDownMovableActionMode;
        private ItemTouchHelper _itemTouchHelper;

        public ProjectChannelListFragment(ProjectViewModel projectViewModel, BindingManager bindingManager, int channel)
                : base(projectViewModel, Resource.Layout.fragment_project_channel_list)
        {
            _bindingManager = bindingManager;
            _channelIdx = channel;
            _multiSelectableBindings = new List<IBinding>();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        /// <summary>
        /// Finishes any open action mode so its bar does not outlive the view, then drops every
        /// binding added through the manager.
        /// </summary>
        public override void OnDestroyView()
        {
            _adapter.IsMultiSelectableModeChanged -= OnIsMultiSelectableModeChanged;
            _adapter.IsUpDownMoveModeChanged -= OnIsUpDownMoveModeChanged;

            if (_multiSelectableActionMode != null)
            {
                _multiSelectableActionMode.Finish();
                _multiSelectableActionMode = null;
            }

            if (_upDownMovableActionMode != null)
            {
                _upDownMovableActionMode.Finish();
                _upDownMovableActionMode = null;
            }

            _bindingManager.RemoveAllBindings();
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var clockSettings = ViewModel.ClockSettings;

            _fab = view.FindViewById<FloatingActionButton>(Resource.Id.project_channel_program_list_fab);

            // With calendar programs, the button toggles a menu of three rows: new week, new
            // calendar and new exception program. Each row's last child is bound to its command
            // with this channel index, and each command closes the menu before running.
            if (clockSettings.CanCalendarPrograms)
            {
                _fabChildren = new List<ViewGroup>();

                _fabChildren.Add(view
                    .FindViewById<ViewGroup>(Resource.Id.project_channel_program_list_fab_new_layout));
                _bindingManager.AddBinding(_fabChildren.Last().LastChild(), new Command<int>(idx =>
                {
                    HideFabMenu();
                    ViewModel.NewWeekProgramCommand.Execute(idx);
                }), _channelIdx);

                _fabChildren.Add(view
                    .FindViewById<ViewGroup>(Resource.Id.project_channel_program_list_fab_new_layout2));
                _bindingManager.AddBinding(_fabChildren.Last().LastChild(), new Command<int>(idx =>
                {
                    HideFabMenu();
                    ViewModel.NewCalendarProgramCommand.Execute(idx);
                }), _channelIdx);

                _fabChildren.Add(view
                    .FindViewById<ViewGroup>(Resource.Id.project_channel_program_list_fab_new_layout3));
                _bindingManager.AddBinding(_fabChildren.Last().LastChild(), new Command<int>(idx =>
                {
                    HideFabMenu();
                    ViewModel.NewExceptionProgramCommand.Execute(idx);
                }), _channelIdx);

                // Tapping the dimmed background closes the menu without creating anything.
                _fabBackground = view.FindViewById(Resource.Id.project_channel_program_list_fab_background);

                _bindingManager.AddBinding(_fab, new Command(ToggleFabMenu));
                _bindingManager.AddBinding(_fabBackground, new Command(HideFabMenu));
            }
            else
            {
                // Without calendar programs only week programs can be created, so the button runs
                // that command directly with the channel index.
                _bindingManager.AddBinding(_fab, ViewModel.NewWeekProgramCommand, _channelIdx);
            }

            _adapter = new ProjectChannelProgramsAdapter(ViewModel, this);
            _adapter.IsMultiSelectableModeChanged += OnIsMultiSelectableModeChanged;
            _adapter.IsUpDownMoveModeChanged += OnIsUpDownMoveModeChanged;
            _adapter.ItemSelected += OnItemSelected;

            // Pushes the view model's mode flags into the adapter. The adapter's change events
            // come back through the handlers below, which write the flag again.
            _bindingManager.AddBinding(_adapter, (t, x) => t.IsMultiSelectableMode = x,
                ViewModel.IsMultiSelectableModes[_channelIdx]);
            _bindingManager.AddBinding(_adapter, (t, x) => t.IsUpDownMovableMode = x,
                ViewModel.IsUpDownMovableModes[_channelIdx]);

            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.project_channel_program_list_recyclerview);
            // The touch helper performs drags started through OnStartDrag; its callback works on
            // the adapter.
            _itemTouchHelper = new ItemTouchHelper(new UpDownMoveItemCallback(_adapter));
            _itemTouchHelper.AttachToRecyclerView(_recyclerView);

            var dividerDecoration = new CustomDividerItemDecoration(Context);
            dividerDecoration.IncludeLastItem = true;

            _recyclerView.AddItemDecoration(dividerDecoration);
            _recyclerView.AddItemDecoration(new StickyHeaderDecoration(_adapter, dividerDecoration
                .DividerHeight));
            _recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            _recyclerView.SetAdapter(_adapter);

            // Binds the list contents and the selection to this channel's collections in the view
            // model.
            _bindingManager.AddItemsBinding(_recyclerView, ViewModel.ChannelsPrograms[_channelIdx]);
            _bindingManager.AddSelectedItemsBinding(_recyclerView, ViewModel.ChannelsSelectedPrograms[_channelIdx]);
        }

        private void OnItemSelected(object sender, ProgramItem e)
        {
            // Taps are ignored while reordering, so they do not reach OnProgramSelected.
            if (ViewModel.IsUpDownMovableModes[_channelIdx].Value)
            {
                return;
            }

            ViewModel.OnProgramSelected(e, _channelIdx);
        }

        private void OnIsUpDownMoveModeChanged(object sender, bool isUpDownMovableMode)
        {
            if (isUpDownMovableMode)
            {
                // The action mode needs an ActivityBase. If the fragment's activity is not one,
                // nothing is started, but the flag is still written below.
                if (Activity is ActivityBase activity)
                {
                    _fab.Hide();

                    var callback = new UpDownMoveItemActionMode(_adapter);
                    _upDownMovableActionMode = activity.StartSupportActionMode(callback);
                    _upDownMovableActionMode.Title = ViewModel.Project.Name;
                }
            }
            else if (_upDownMovableActionMode != null)
            {
                _fab.Show();
                _upDownMovableActionMode.Finish();
                _upDownMovableActionMode = null;
            }

            // Written back in both branches, so the view model matches the adapter even when no
            // action mode was open.
            ViewModel.IsUpDownMovableModes[_channelIdx].Value = isUpDownMovableMode;
        }

        private void OnIsMultiSelectableModeChanged(object sender, bool isMultiSelectableMode)
        {
            if (isMultiSelectableMode)
            {
                if (Activity is ActivityBase activity)
                {
                    _fab.Hide();

                    var callback = new MultiSelectItemActionMode(Resource.Menu.menu_project_program_list_multi, _adapter);
                    callback.IsCopyActionVisible = true;

                    // The delete and copy menu actions are bound as click bindings and recorded,
                    // so they are removed together when the mode ends.
                    _multiSelectableBindings
                        .Add(_bindingManager.AddBinding(new ClickableEventBinding(callback.DeleteAction, OnDeleteMultiple)));
                    _multiSelectableBindings
                        .Add(_bindingManager.AddBinding(new ClickableEventBinding(callback.CopyAction, OnCopyMultiple)));

                    _multiSelectableActionMode = activity.StartSupportActionMode(callback);
                    // The bar title follows the selected-items collection through the converter.
                    // Execute applies it once right away, so the count shows before the selection
                    // next changes.
                    _multiSelectableBindings.Add(_bindingManager
                        .AddBinding(_multiSelectableActionMode, (t, x) => t.Title = x,
                            ViewModel.ChannelsSelectedPrograms[_channelIdx],
                            ConvertSelectedProgramsCountToTitleText).Execute());
                }
            }
            else if (_multiSelectableActionMode != null)
            {
                _fab.Show();

                // Removes only the multi-select bindings and clears the list so the next session
                // starts empty, then closes the bar.
                _bindingManager.RemoveBindings(_multiSelectableBindings);
                _multiSelectableBindings.Clear();
                _multiSelectableActionMode.Finish();
                _multiSelectableActionMode = null;
            }

            ViewModel.IsMultiSelectableModes[_channelIdx].Value = isMultiSelectableMode;
        }

        private string ConvertSelectedProgramsCountToTitleText(ObservableCollection<ProgramItem> collection)
        {
            // A null collection counts as 0 selected items.
            return Context.GetFormat(Resource.String.common_selected_items_count, collection?.Count ?? 0);
        }

        private void OnDeleteMultiple()
        {
            ObservableCollection<ProgramItem> selectedItems = ViewModel.ChannelsSelectedPrograms[_channelIdx];
            int count = selectedItems.Count;

            // With nothing selected, no dialog is shown.
            if (count == 0)
            {
                return;
            }

            // The confirm button runs DeleteProgramsCommand. Its parameter wraps the selection
            // together with the project id and the channel index.
            var dialog = new QuestionDialog(Context)
            {
                Title = this.GetFormat(Resource.String.common_dialog_title_delete),
                PositiveButtonText = this.GetFormat(Resource.String.common_delete),
                NegativeButtonText = this.GetFormat(Resource.String.common_cancel),
                PositiveButtonCommand = ViewModel.DeleteProgramsCommand,
                CommandParameter = CreateChannelProgramItems(selectedItems),
            };

            // One selected item gets a singular question; more items use a format that takes the
            // count, such as 3.
            if (count == 1)
            {
                dialog.Question = this.GetFormat(Resource.String.common_dialog_message_single_channel_program_delete);
            } else
            {
                dialog.Question = this.GetFormat(Resource.String.common_dialog_message_channel_progaram_delete,
                    count);
            }

            dialog.Show();
        }

        private void OnCopyMultiple()
        {
            ObservableCollection<ProgramItem> items = ViewModel.ChannelsSelectedPrograms[_channelIdx];
            int count = items.Count;

            if (count == 0)
            {
                return;
            }

            // Copies the selection, wrapped with the project id and the channel index; with
            // nothing selected it does nothing.
            ViewModel.CopyProgramsCommand.Execute(CreateChannelProgramItems(items));
        }

        private void ToggleFabMenu()
        {
            if (_isFabMenuShown)
            {
                HideFabMenu();
                return;
            }

            ShowFabMenu();
        }

        /// <summary>
        /// Expects the menu views built in OnViewCreated, which exist only when calendar programs
        /// are supported.
        /// </summary>
        public void ShowFabMenu()
        {
            _isFabMenuShown = true;

            float moveDistance = Resources.GetDimension(Resource.Dimension.activity_project_fab_menu_move_distance);
            float menuGap = Resources.GetDimension(Resource.Dimension.common_fab_menu_gap);

            for (int i = 0; i < _fabChildren.Count; i++)
            {
                var viewGroup = _fabChildren[i];
                viewGroup.FirstChild().Animate().Alpha(1f);
                viewGroup.Visibility = ViewStates.Visible;
                // Row i slides up by moveDistance plus i gaps. Row 0 moves by moveDistance and row
                // 2 by moveDistance + 2 × menuGap, which stacks the rows above the button.
                viewGroup.Animate().TranslationY(-(moveDistance + menuGap * i));
            }

            _fabBackground.Visibility = ViewStates.Visible;
            // The button turns 135 degrees while the menu is open, and HideFabMenu turns it back
            // to 0.
            _fab.Animate().Rotation(135f);
            _fabBackground.Animate().Alpha(1f);
        }

        public void HideFabMenu()
        {
            _isFabMenuShown = false;
            _fab.Animate().Rotation(0f);
            // The null-conditionals let this run when no menu was built. Comparing i with a null
            // count is false, so the loop is skipped.
            _fabBackground?.Animate().Alpha(0f);

            for (int i = 0; i < _fabChildren?.Count; i++)
            {
                var viewGroup = _fabChildren[i];
                viewGroup.FirstChild().Animate().Alpha(0f);
                var animator = viewGroup.Animate().TranslationY(0f);
                // Only the last row's animator gets the listener, so the collapse in
                // OnAnimationEnd waits for that row's slide back.
                if (i == _fabChildren.Count - 1)
                {
                    animator.SetListener(this);
                }
            }
        }

        public void OnTabChanged()
        {
            // Closes the menu when the user moves to another tab; this is skipped when the channel
            // has no menu.
            if (_fabChildren != null)
            {
                HideFabMenu();
            }
        }

        void IDragDropListener<ItemViewHolder<ProgramItem>>.OnStartDrag(ItemViewHolder<ProgramItem> viewHolder)
        {
            // Starts a drag on the holder that the adapter reports.
            _itemTouchHelper.StartDrag(viewHolder);
        }

        void IDragDropListener<ItemViewHolder<ProgramItem>>.OnDropped()
        {
            // After a drop, the view model confirms the new program order for this channel.
            ViewModel.ConfirmProgramsOrder.Execute(_channelIdx);
        }

        private ChannelProgramItems CreateChannelProgramItems(IList<ProgramItem> programItems)
        {
            return new ChannelProgramItems(ViewModel.Project.Id, programItems, _channelIdx);
        }

        void Android.Animation.Animator.IAnimatorListener.OnAnimationCancel(Android.Animation.Animator animation)
        {
        }

        void Android.Animation.Animator.IAnimatorListener.OnAnimationEnd(Android.Animation.Animator animation)
        {
            // If the menu was reopened before the slide ended, the views stay visible. Otherwise
            // the rows and the background become Gone, so they no longer take taps.
            if (!_isFabMenuShown)
            {
                foreach (var viewGroup in _fabChildren)
                {
                    viewGroup.Visibility = ViewStates.Gone;
                }

                _fabBackground.Visibility = ViewStates.Gone;
            }
        }

        void Android.Animation.Animator.IAnimatorListener.OnAnimationRepeat(Android.Animation.Animator animation)
        {
        }

        void Android.Animation.Animator.IAnimatorListener.OnAnimationStart(Android.Animation.Animator animation)
        {
        }
    }
}
