/*
 * Shows a channel's programs in a RecyclerView, grouped under sticky section headers, with week,
 * calendar and exception rows each using their own layout and view holder. The adapter maps each
 * ProgramItem to a view type and layout, and creates a holder for it. On every bind it pushes the
 * current multi-select and move flags into the holder, because the same holders are recycled
 * across mode changes. Clicks and long clicks go through the adapter's selection logic. Drag moves
 * are allowed only inside one program-type group and are reported to the drag-drop listener once
 * confirmed. A week-program holder formats on and off times, lights the weekdays a program covers,
 * and runs a per-row actions popup whose commands go to the view model. The header holder keeps
 * its count text current through a binding.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Components;
using AlnoNo.Core;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Components;
using AlnoNo.Droid.Widgets;
using AlnoNo.ViewModels.Projects;

namespace AlnoNo.Droid.Fragments.Project
{
    public class ProjectChannelProgramsAdapter : ObservableRecyclerViewAdapter<ProjectViewModel, ProgramItem, ItemViewHolder<ProgramItem>>,
        IMultiSelectableAware, IUpDownMovableAware, IStickyHeaderAdapter,
        View.IOnLongClickListener, View.IOnClickListener
    {
        /// <summary>
        /// Week, Calendar and Exception are compared against the numeric value of ProgramType in
        /// GetItemViewType. Header is the one value reserved for section rows.
        /// </summary>
        private enum ItemViewType
        {
            Week = 0,
            Calendar = 1,
            Exception = 2,
            Header = 3
        }

        /// <summary>
        /// One calculator and one formatter are created per adapter and shared by every holder it
        /// creates.
        /// </summary>
        private readonly RangeCalculator _rangeCalculator;
        private readonly TextFormatter _textFormatter;
        private readonly IDragDropListener<ItemViewHolder<ProgramItem>> _dragDropListener;

        public ProjectChannelProgramsAdapter(ProjectViewModel viewModel, IDragDropListener<ItemViewHolder<ProgramItem>> dragDropListener)
            : base(viewModel)
        {
            // Stable ids are off, so the list relies on positions alone, and Swap reorders rows by
            // position.
            HasStableIds = false;

            _rangeCalculator = new RangeCalculator();
            _textFormatter = new TextFormatter();
            _dragDropListener = dragDropListener;
        }

        /// <summary>
        /// Header rows get no click listeners. Every other row routes clicks and long clicks to
        /// this adapter, which works out the position from the view itself. Any view type other
        /// than Week or Calendar falls through to the exception holder.
        /// </summary>
        protected override ItemViewHolder<ProgramItem> CreateNewViewHolder(View layout, int viewType)
        {
            ItemViewType itemViewType = (ItemViewType)viewType;
            if (itemViewType != ItemViewType.Header)
            {
                layout.LongClickable = true;
                layout.SetOnLongClickListener(this);
                layout.Clickable = true;
                layout.SetOnClickListener(this);

                switch (itemViewType)
                {
                    case ItemViewType.Week:
                        return new ProjectChannelWeekProgramItemViewHolder(ViewModel, layout, _rangeCalculator, _textFormatter, _dragDropListener)
                        {
                            IsSelectable = IsMultiSelectableMode,
                            IsUpDownMovable = IsUpDownMovableMode
                        };

                    case ItemViewType.Calendar:
                        return new ProjectChannelYearProgramItemViewHolder(ViewModel, layout, _rangeCalculator, _textFormatter, _dragDropListener)
                        {
                            IsSelectable = IsMultiSelectableMode,
                            IsUpDownMovable = IsUpDownMovableMode
                        };

                    default:
                        return new ProjectChannelExceptionProgramItemViewHolder(ViewModel, layout, _rangeCalculator, _textFormatter, _dragDropListener)
                        {
                            IsSelectable = IsMultiSelectableMode,
                            IsUpDownMovable = IsUpDownMovableMode
                        };
                }
            }

            return new ProjectChannelProgramHeaderViewHolder(layout);
        }

        /// <summary>
        /// A non-header item's ProgramType value is used directly as the view type. Header items
        /// always map to Header, whatever their ProgramType.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            ProgramItem item = GetItem(position);
            return !item.IsHeader ? (int)item.ProgramType : (int)ItemViewType.Header;
        }

        /// <summary>
        /// An unknown view type yields 0 here, so no layout id is given for it.
        /// </summary>
        protected override int OnGetViewId(int viewType)
        {
            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Week:
                    return Resource.Layout.item_project_channel_week_program;

                case ItemViewType.Calendar:
                    return Resource.Layout.item_project_channel_year_program;

                case ItemViewType.Exception:
                    return Resource.Layout.item_project_channel_exception_program;

                case ItemViewType.Header:
                    return Resource.Layout.item_channel_program_header;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// This runs on every bind, not only at creation, so a recycled holder picks up the current
        /// mode flags. Its checkbox is also brought in line with the adapter's selection set for
        /// this item.
        /// </summary>
        protected override void OnPreBind(ItemViewHolder<ProgramItem> holder, ProgramItem item)
        {
            if (holder is ISelectableItemViewHolder selectableItemViewHolder)
            {
                selectableItemViewHolder.IsSelectable = IsMultiSelectableMode;
                selectableItemViewHolder.SetSelected(IsItemSelected(item));
            }
            if (holder is IUpDownMovableItemViewHolder upDownMovableItemViewHolder)
                upDownMovableItemViewHolder.IsUpDownMovable = IsUpDownMovableMode;
        }

        void IMultiSelectableAware.OnMultiSelectionFinished()
        {
            IsMultiSelectableMode = false;
        }

        void IUpDownMovableAware.OnUpDownMovableFinished()
        {
            IsUpDownMovableMode = false;
        }

        /// <summary>
        /// A move is refused when either end is a header or the two items have different program
        /// types. That keeps each item inside its own section. Returning false tells the caller the
        /// swap did not happen.
        /// </summary>
        bool IUpDownMovableAware.OnItemMove(int fromPosition, int toPosition)
        {
            ProgramItem toItem = GetItem(toPosition);
            ProgramItem fromItem = GetItem(fromPosition);

            if (toItem.IsHeader || fromItem.IsHeader)
                return false;
            if (fromItem.ProgramType != toItem.ProgramType)
                return false;

            Swap(fromPosition, toPosition);
            return true;
        }

        /// <summary>
        /// Swaps made during a drag only take effect locally. The listener is told once the drop is
        /// confirmed.
        /// </summary>
        void IUpDownMovableAware.OnItemMoveConfirmed()
        {
            _dragDropListener.OnDropped();
        }

        void IUpDownMovableAware.OnItemMoveDismiss(int position) { }

        /// <summary>
        /// A long click starts multi-select only when neither mode is active, and selects the
        /// pressed row at the same time. Returning true consumes the event. While a mode is active
        /// it returns false, so the event is left to normal handling.
        /// </summary>
        bool View.IOnLongClickListener.OnLongClick(View v)
        {
            if (!IsMultiSelectableMode && !IsUpDownMovableMode)
            {
                IsMultiSelectableMode = true;
                OnViewSelected(v);
                return true;
            }
            return false;
        }

        void View.IOnClickListener.OnClick(View v)
        {
            OnViewSelected(v);
        }

        /// <summary>
        /// In multi-select mode the view's Selected flag is toggled before the base selection
        /// handling runs. Afterwards the holder is set from IsItemSelected, so its checkbox matches
        /// the adapter's selection set and not only the toggled flag.
        /// </summary>
        private void OnViewSelected(View v)
        {
            if (IsMultiSelectableMode)
                v.Selected = !v.Selected;

            int position = RecyclerView.GetChildAdapterPosition(v);
            ProgramItem item = GetItem(position);

            ProjectChannelWeekProgramItemViewHolder holder = (ProjectChannelWeekProgramItemViewHolder)RecyclerView.GetChildViewHolder(v);
            OnItemSelected(holder, item);
            holder.SetSelected(IsItemSelected(item));
        }

        bool IStickyHeaderAdapter.IsHeader(int itemPosition)
        {
            ProgramItem item = GetItem(itemPosition);
            return item.IsHeader;
        }

        /// <summary>
        /// The scan walks backwards starting with the item itself, so a header row is its own
        /// header. For example, with headers at 0 and 5, item 7 gives 5 and item 3 gives 0. It
        /// returns -1 when no header comes at or before the item.
        /// </summary>
        int IStickyHeaderAdapter.GetHeaderPositionForItem(int itemPosition)
        {
            for (int i = itemPosition; i >= 0; i--)
            {
                ProgramItem item = GetItem(i);
                if (item.IsHeader)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Each call creates and binds a fresh header holder, and only its view is handed back for
        /// drawing the sticky header.
        /// </summary>
        View IStickyHeaderAdapter.GetHeaderView(int headerPosition)
        {
            var holder = (ProjectChannelProgramHeaderViewHolder)CreateViewHolder(RecyclerView, (int)ItemViewType.Header);
            BindViewHolder(holder, headerPosition);
            return holder.ItemView;
        }
    }

    public class ProjectChannelWeekProgramItemViewHolder :
        ItemViewHolder<ProjectViewModel, ProgramItem>,
        ISelectableItemViewHolder, IAnimatableViewHolder<float>, IUpDownMovableItemViewHolder
    {
        /// <summary>
        /// Both helpers are shared from the adapter. They are protected so that holders built on
        /// this class can format and calculate the same way.
        /// </summary>
        protected readonly RangeCalculator _rangeCalculator;
        protected readonly TextFormatter _textFormatter;
        private readonly CustomCheckBox _actionsCheckBox;
        private readonly CustomCheckBox _selectableCheckBox;
        private readonly IDragDropListener<ItemViewHolder<ProgramItem>> _dragDropListener;

        private readonly View _detailLayout;
        private readonly CustomRelativeLayout _selectableFrame;
        private readonly CustomRelativeLayout _actionsFrame;

        private TextView _switchOnHourAndMinute;
        private TextView _switchOffHourAndMinute;
        private TextView _switchOnSecond;
        private TextView _switchOffSecond;
        /// <summary>
        /// The weekday views are kept in order from Monday to Sunday, so the index is the day
        /// number used by the day loop in DoBind.
        /// </summary>
        private readonly System.Collections.Generic.List<TextView> _weekdays;
        private HorizontalRangeLineView _weekdaysRange;

        private bool _isUpDownMovable;

        /// <summary>
        /// The two checkbox handlers are attached once here for the holder's lifetime. The click
        /// and touch handlers are attached per bind in BindEvents.
        /// </summary>
        public ProjectChannelWeekProgramItemViewHolder(ProjectViewModel viewModel, View itemView, RangeCalculator rangeCalculator, TextFormatter textFormatter, IDragDropListener<ItemViewHolder<ProgramItem>> dragDropListener)
            : base(viewModel, itemView)
        {
            _actionsCheckBox = itemView.FindViewById<CustomCheckBox>(Resource.Id.item_project_channel_week_program_actions_checkbox);
            _actionsCheckBox.CheckedChange += OnActionsCheckedChanged;
            _selectableCheckBox = itemView.FindViewById<CustomCheckBox>(Resource.Id.item_project_channel_week_program_select_checkbox);
            _selectableCheckBox.CheckedChange += OnSelectableCheckedChanged;

            _rangeCalculator = rangeCalculator;
            _textFormatter = textFormatter;
            _dragDropListener = dragDropListener;

            _detailLayout = itemView.FindViewById(Resource.Id.item_project_channel_week_program_contents);
            _selectableFrame = itemView.FindViewById<CustomRelativeLayout>(Resource.Id.item_project_channel_week_program_select_frame);
            _actionsFrame = itemView.FindViewById<CustomRelativeLayout>(Resource.Id.item_project_channel_week_program_actions_frame);

            _switchOnHourAndMinute = itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_switch_on_hour_min);
            _switchOnSecond = itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_switch_on_second);
            _switchOffHourAndMinute = itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_switch_off_hour_min);
            _switchOffSecond = itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_switch_off_second);

            _weekdays = new System.Collections.Generic.List<TextView>
            {
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_monday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_tuesday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_wednesday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_thursday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_friday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_saturday),
                itemView.FindViewById<TextView>(Resource.Id.item_project_channel_week_program_sunday)
            };
            _weekdaysRange = itemView.FindViewById<HorizontalRangeLineView>(Resource.Id.item_project_channel_week_weekday_range);
        }

        /// <summary>
        /// This is the constructor the Android runtime uses to wrap an existing Java instance. It
        /// leaves every view field unset.
        /// </summary>
        public ProjectChannelWeekProgramItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        /// <summary>
        /// The Click handler is removed here too, in case the holder is disposed while still bound.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _actionsFrame.Click -= OnActionsOptionsClicked;

                _selectableCheckBox.CheckedChange -= OnSelectableCheckedChanged;
                _actionsCheckBox.CheckedChange -= OnActionsCheckedChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The on and off times each show either an hour-and-minute text with a separate seconds
        /// view, or a single label with the seconds view hidden. Which one is decided by
        /// FormatHoursAndMinutes.
        /// </summary>
        public override void DoBind(ProgramItem item)
        {
            ProgramModel model = item.ProgramModel;
            ClockSettings clockSettings = ViewModel.ClockSettings;

            TimeInfo on = model.GetOnTime();
            _switchOnHourAndMinute.Text = FormatHoursAndMinutes((TimeSpan)on, clockSettings, model.AstroOn, out bool onNoSeconds);
            if (onNoSeconds)
            {
                _switchOnSecond.Visibility = ViewStates.Gone;
            }
            else
            {
                _switchOnSecond.Text = FormatSeconds((TimeSpan)on, clockSettings);
                _switchOnSecond.Visibility = ViewStates.Visible;
                // The seconds view stays visible when the clock cannot do seconds, but it is
                // disabled and shows 0 from FormatSeconds.
                _switchOnSecond.Enabled = clockSettings.CanSeconds;
            }

            TimeInfo off = model.GetOffTime();
            _switchOffHourAndMinute.Text = FormatHoursAndMinutes((TimeSpan)off, clockSettings, model.AstroOff, out bool offNoSeconds);
            if (offNoSeconds)
            {
                _switchOffSecond.Visibility = ViewStates.Gone;
            }
            else
            {
                _switchOffSecond.Text = FormatSeconds((TimeSpan)off, clockSettings);
                _switchOffSecond.Visibility = ViewStates.Visible;
                _switchOffSecond.Enabled = clockSettings.CanSeconds;
            }

            // The range bar covers a week measured in hours, 7 × 24 = 168.
            _weekdaysRange.Maximum = 7 * 24;
            _weekdaysRange.RangeCollection = _rangeCalculator.CalculateProgramWeekRangeCollection(model, ViewModel.ProjectSettings, item.ChannelIndex);

            // Every weekday is first reset to disabled. Without this, a recycled holder would keep
            // days lit by the program it showed before.
            for (int day = 0; day < _weekdays.Count; day++)
            {
                _weekdays[day].Enabled = false;
            }

            // On and off days are walked in pairs starting from -1, and the walk stops when either
            // returns -1. Each pair lights every day from the on day to the off day. An off day
            // earlier than the on day wraps into the next week: on 5 and off 1 give endDay 8, so
            // days 5, 6, 0 and 1 light up, which is Saturday to Tuesday.
            int onDay = model.GetNextOnDay(-1);
            int offDay = model.GetNextOffDay(-1);
            const int daysPerWeek = 7;
            while (onDay != -1 && offDay != -1)
            {
                int endDay = offDay >= onDay ? offDay : daysPerWeek + offDay;
                for (int day = onDay; day <= endDay; day++)
                {
                    _weekdays[day % daysPerWeek].Enabled = true;
                }

                onDay = model.GetNextOnDay(onDay);
                offDay = model.GetNextOffDay(offDay);
            }

            // The row is placed without animation, to match the current IsSelectable state.
            InvalidateHorizontalPosition();

            // Handlers are attached on every bind and removed in DoUnbind. The two calls must stay
            // paired, or handlers pile up on recycled holders.
            BindEvents();
        }

        public override void DoUnbind()
        {
            UnbindEvents();

            base.DoUnbind();
        }

        private void BindEvents()
        {
            _actionsFrame.Click += OnActionsOptionsClicked;
            _actionsCheckBox.Touch += OnActionViewTouched;
            _actionsFrame.Touch += OnActionViewTouched;
        }

        private void UnbindEvents()
        {
            _actionsFrame.Click -= OnActionsOptionsClicked;
            _actionsCheckBox.Touch -= OnActionViewTouched;
            _actionsFrame.Touch -= OnActionViewTouched;
        }

        /// <summary>
        /// A new popup is made each time, and its handlers are removed again when it is dismissed.
        /// The frame is marked selected before the checkbox is checked, so OnActionsCheckedChanged
        /// does not open a second popup.
        /// </summary>
        private void OnActionsOptionsClicked(object sender, EventArgs e)
        {
            var popupMenu = new ActionsPopupMenu(ItemView.Context, _actionsFrame, Resource.Menu.menu_project_channel_week_program_actions);
            popupMenu.Dismissed += OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked += OnActionsOptionsPopupItemClicked;
            popupMenu.Show();
            _actionsFrame.Selected = true;
            _actionsCheckBox.Checked = true;
        }

        /// <summary>
        /// The checkbox and the frame share this handler. In move mode, a press starts a drag of
        /// this row. Otherwise, lifting the finger opens the actions popup. Either way the event is
        /// marked handled.
        /// </summary>
        private void OnActionViewTouched(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.ActionMasked)
            {
                case MotionEventActions.Down:
                    if (IsUpDownMovable)
                    {
                        _dragDropListener.OnStartDrag(this);
                        e.Handled = true;
                    }
                    break;

                case MotionEventActions.Up:
                    if (!IsUpDownMovable)
                    {
                        OnActionsOptionsClicked(sender, e);
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Checking the box opens the popup by clicking the frame, but only when the frame is not
        /// already selected, which avoids a loop with OnActionsOptionsClicked.
        /// </summary>
        private void OnActionsCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked && !_actionsFrame.Selected)
                _actionsFrame.CallOnClick();
        }

        /// <summary>
        /// Unchecks the box and clears the frame's selection. It also detaches both handlers from
        /// this popup instance so it can be released.
        /// </summary>
        private void OnActionsOptionsPopupDismissed(object sender, EventArgs e)
        {
            _actionsCheckBox.Checked = false;

            _actionsFrame.Selected = false;

            ActionsPopupMenu popupMenu = (ActionsPopupMenu)sender;
            popupMenu.Dismissed -= OnActionsOptionsPopupDismissed;
            popupMenu.ItemClicked -= OnActionsOptionsPopupItemClicked;
        }

        private void OnActionsOptionsPopupItemClicked(object sender, int itemId)
        {
            switch (itemId)
            {
                case Resource.Id.project_channel_week_program_actions_copy:
                    OnCopyProgram();
                    break;

                case Resource.Id.project_channel_week_program_actions_delete:
                    OnDeleteProgram();
                    break;

                case Resource.Id.project_channel_week_program_actions_multi_select:
                    OnSelectMultiple();
                    break;

                case Resource.Id.project_channel_week_program_actions_move:
                    OnMoveUpDown();
                    break;
            }
        }

        /// <summary>
        /// The row is clicked only when its Selected state differs from the checkbox. So when
        /// SetSelected checks the box to match the row, no further click follows.
        /// </summary>
        private void OnSelectableCheckedChanged(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (ItemView.Selected != e.IsChecked)
                ItemView.CallOnClick();
        }

        public bool IsSelectable { get; set; }

        /// <summary>
        /// Setting this also updates the actions frame and checkbox, so their look follows the move
        /// mode.
        /// </summary>
        public bool IsUpDownMovable
        {
            get => _isUpDownMovable;
            set
            {
                _isUpDownMovable = value;
                _actionsFrame.IsUpDownMovable = value;
                _actionsCheckBox.IsUpDownMovable = value;
            }
        }

        /// <summary>
        /// A row can always be deselected, but selecting is ignored unless the row is selectable.
        /// The actions frame's highlight is cleared either way.
        /// </summary>
        public void SetSelected(bool isSelected)
        {
            if (isSelected && !IsSelectable)
                return;

            ItemView.Selected = isSelected;
            _selectableCheckBox.Checked = isSelected;
            _actionsFrame.Selected = false;
        }

        /// <summary>
        /// The start and end values run between 0 and the select frame's width. Becoming selectable
        /// animates from 0 to the width, sliding the checkbox column in. Leaving that state
        /// animates from the width back to 0.
        /// </summary>
        float IAnimatableViewHolder<float>.GetAnimationStartValue(RecyclerView.ItemAnimator animator)
        {
            return IsSelectable ? 0 : _selectableFrame.LayoutParameters.Width;
        }

        float IAnimatableViewHolder<float>.GetAnimationEndValue(RecyclerView.ItemAnimator animator)
        {
            return IsSelectable ? _selectableFrame.LayoutParameters.Width : 0;
        }

        void IAnimatableViewHolder<float>.OnAnimationUpdate(RecyclerView.ItemAnimator animator, float value)
        {
            TransformHorizontalPosition(value);
        }

        void IAnimatableViewHolder<float>.OnAnimationFinished(float startValue, float endValue) { }

        private void InvalidateHorizontalPosition()
        {
            ViewGroup.LayoutParams selectableLayoutParams = _selectableFrame.LayoutParameters;
            int selectableHorizontalValue = IsSelectable ? selectableLayoutParams.Width : 0;
            TransformHorizontalPosition(selectableLayoutParams.Width, selectableHorizontalValue);
        }

        private void TransformHorizontalPosition(float value)
        {
            TransformHorizontalPosition(_selectableFrame.LayoutParameters.Width, value);
        }

        /// <summary>
        /// With frame width 48, a value of 0 moves the select frame and details left by 48, hiding
        /// the checkbox, and leaves the actions frame at 0. A value of 48 leaves the details at 0
        /// and moves the actions frame right by 48.
        /// </summary>
        private void TransformHorizontalPosition(float width, float value)
        {
            float horizontalValue = -(width - value);
            _selectableFrame.TranslationX = horizontalValue;
            _detailLayout.TranslationX = horizontalValue;
            _actionsFrame.TranslationX = value;
        }

        private string FormatHoursAndMinutes(TimeSpan time, ClockSettings clockSettings, int astro, out bool noSeconds)
        {
            if (noSeconds = clockSettings.CanLux && astro == 1)
                return ItemView.Context.GetFormat(Resource.String.period_active);
            if (noSeconds = clockSettings.CanAstro && astro != 0)
                return ItemView.Context.GetFormat(Resource.String.astro);

            int hour = time.Days * 24 + time.Hours, min = time.Minutes;
            return _textFormatter.FormatTime(hour, min, 0, false);
        }

        private string FormatSeconds(TimeSpan time, ClockSettings clockSettings)
        {
            int second = clockSettings.CanSeconds ? time.Seconds : 0;
            return _textFormatter.FormatSeconds(second);
        }

        /// <summary>
        /// The copy command gets this row's program, wrapped with the project id and channel index.
        /// </summary>
        private void OnCopyProgram()
        {
            ViewModel.CopyProgramsCommand.Execute(CreateChannelProgramItems(new[] { BoundItem }));
        }

        /// <summary>
        /// Nothing is deleted until the dialog's positive button runs the delete command with this
        /// row's program as its parameter.
        /// </summary>
        private void OnDeleteProgram()
        {
            Context context = ItemView.Context;

            var dialog = new QuestionDialog(context)
            {
                Title = context.GetFormat(Resource.String.delete),
                PositiveButtonText = context.GetFormat(Resource.String.yes),
                NegativeButtonText = context.GetFormat(Resource.String.no),
                Question = context.GetFormat(Resource.String.dialog_delete_program_message),
                PositiveButtonCommand = ViewModel.DeleteProgramsCommand,
                CommandParameter = CreateChannelProgramItems(new[] { BoundItem })
            };
            dialog.Show();
        }

        /// <summary>
        /// Turns on multi-select for this row's channel in the view model, then clicks the row so
        /// it takes part in that selection.
        /// </summary>
        private void OnSelectMultiple()
        {
            ViewModel.IsMultiSelectableModes[BoundItem.ChannelIndex].Value = true;
            ItemView.CallOnClick();
        }

        /// <summary>
        /// The actions views switch to move mode at once, before the channel's move mode is set in
        /// the view model.
        /// </summary>
        private void OnMoveUpDown()
        {
            _actionsCheckBox.IsUpDownMovable = true;
            _actionsFrame.IsUpDownMovable = true;
            ViewModel.IsUpDownMovableModes[BoundItem.ChannelIndex].Value = true;
        }
        /// <summary>
        /// The original background is saved in Tag only on the first call. Later calls during the
        /// same drag would otherwise overwrite it with the plain colour. OnFinished restores the
        /// saved background and clears Tag.
        /// </summary>
        void IUpDownMovableItemViewHolder.OnMoving()
        {
            if (ItemView.Tag == null)
            {
                ItemView.Tag = ItemView.Background;
            }
            ItemView.SetBackgroundColor(Android.Graphics.Color.Rgb(253, 253, 253));
        }

        void IUpDownMovableItemViewHolder.OnFinished()
        {
            var drawable = (Android.Graphics.Drawables.Drawable)ItemView.Tag;
            ItemView.Background = drawable;
            ItemView.Tag = null;
        }

        /// <summary>
        /// The item list can hold several programs, but the project id and channel index always
        /// come from the row this holder is bound to.
        /// </summary>
        private ChannelProgramItems CreateChannelProgramItems(System.Collections.Generic.IList<ProgramItem> programItems)
        {
            return new ChannelProgramItems(ViewModel.Project.Id, programItems, BoundItem.ChannelIndex);
        }
    }

    public class ProjectChannelProgramHeaderViewHolder : ItemViewHolder<ProgramItem>
    {
        private readonly TextView _textView;

        private readonly BindingManager _bindingManager;

        public ProjectChannelProgramHeaderViewHolder(View itemView) : base(itemView)
        {
            _textView = itemView.FindViewById<TextView>(Resource.Id.item_channel_program_header);

            _bindingManager = new BindingManager();
        }

        public ProjectChannelProgramHeaderViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// The text is set once now and then refreshed whenever ProgramCount changes. The binding
        /// is dropped in DoUnbind, so a recycled header does not track an old item.
        /// </summary>
        public override void DoBind(ProgramItem item)
        {
            UpdateText();
            _bindingManager.AddBinding(this, _ => UpdateText(), item.ProgramCount);
        }

        public override void DoUnbind()
        {
            _bindingManager.RemoveAllBindings();

            base.DoUnbind();
        }

        /// <summary>
        /// The text uses the current count and the maximum count. A program type with no header
        /// string gives an empty text.
        /// </summary>
        private void UpdateText()
        {
            int stringId = GetStringId(BoundItem.ProgramType);
            _textView.Text = (stringId != 0) ? ItemView.Context.GetFormat(stringId, BoundItem.ProgramCount.Value, BoundItem.MaxProgramCount) : string.Empty;
        }

        private static int GetStringId(ProgramType programType)
        {
            switch (programType)
            {
                case ProgramType.Week: return Resource.String.project_channel_program_header_week;
                case ProgramType.Calendar: return Resource.String.project_channel_program_header_calendar;
                case ProgramType.Exception: return Resource.String.project_channel_program_header_exception;
                default: return 0;
            }
        }
    }
}
