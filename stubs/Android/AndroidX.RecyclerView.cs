// Stand-in for the Android API (not drawn): AndroidX.RecyclerView. A RecyclerView creates and binds a view
// holder for every item of its adapter (no scrolling, no recycling window) and keeps their item views as its
// children in adapter order, so the host can list and tap them. Notify* calls update those holders.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// The item animator contract. RecyclerView.ItemAnimator derives from it, so that subclasses of
    /// DefaultItemAnimator can name ItemAnimator.ItemHolderInfo as they do with Xamarin's bindings.
    /// </summary>
    public abstract class ItemAnimator : Java.Lang.Object
    {
        public const int FlagChanged = 2;

        public abstract bool IsRunning { get; }

        public abstract void EndAnimations();

        public virtual ItemHolderInfo ObtainHolderInfo() => new ItemHolderInfo();

        public virtual ItemHolderInfo RecordPreLayoutInformation(RecyclerView.State state, RecyclerView.ViewHolder viewHolder, int changeFlags, IList<Java.Lang.Object> payloads)
        {
            return ObtainHolderInfo().SetFrom(viewHolder);
        }

        public virtual ItemHolderInfo RecordPostLayoutInformation(RecyclerView.State state, RecyclerView.ViewHolder viewHolder)
        {
            return ObtainHolderInfo().SetFrom(viewHolder);
        }

        public virtual bool AnimateChange(RecyclerView.ViewHolder oldHolder, RecyclerView.ViewHolder newHolder, ItemHolderInfo preInfo, ItemHolderInfo postInfo)
        {
            DispatchAnimationFinished(oldHolder);
            if (newHolder != oldHolder)
            {
                DispatchAnimationFinished(newHolder);
            }

            return false;
        }

        public virtual bool CanReuseUpdatedViewHolder(RecyclerView.ViewHolder viewHolder) => true;

        /// <summary>
        /// DispatchAnimationFinished does nothing in this stub, unlike AndroidX, which tells the
        /// RecyclerView that the holder's animation has ended.
        /// </summary>
        public void DispatchAnimationFinished(RecyclerView.ViewHolder viewHolder)
        {
        }

        public class ItemHolderInfo : Java.Lang.Object
        {
            public ItemHolderInfo()
            {
            }

            protected ItemHolderInfo(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public int Left { get; set; }

            public int Top { get; set; }

            public int Right { get; set; }

            public int Bottom { get; set; }

            public ItemHolderInfo SetFrom(RecyclerView.ViewHolder holder)
            {
                var view = holder.ItemView;
                Left = view.Left;
                Top = view.Top;
                Right = view.Right;
                Bottom = view.Bottom;
                return this;
            }
        }
    }

    public abstract class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
    }

    public class DefaultItemAnimator : SimpleItemAnimator
    {
        /// <summary>
        /// IsRunning is always false and EndAnimations does nothing in this stub, since no
        /// animation is ever run, unlike AndroidX's DefaultItemAnimator, which runs and tracks item
        /// animations.
        /// </summary>
        public override bool IsRunning => false;

        public override void EndAnimations()
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        /// <summary>
        /// reverseLayout is ignored in this stub, unlike AndroidX, which lays items out from the
        /// end when it is true.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; }
    }

    [Register("androidx/recyclerview/widget/RecyclerView")]
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        private readonly State _state = new State();
        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private ItemAnimator _itemAnimator = new DefaultItemAnimator();

        public RecyclerView(Context context) : this(context, null)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Adapter GetAdapter() => _adapter;

        public void SetAdapter(Adapter adapter)
        {
            if (_adapter != null)
            {
                _adapter.Observers.Remove(this);
                foreach (var holder in _holders.ToList())
                {
                    Recycle(holder);
                }

                _adapter.OnDetachedFromRecyclerView(this);
            }

            _adapter = adapter;
            if (adapter != null)
            {
                adapter.Observers.Add(this);
                adapter.OnAttachedToRecyclerView(this);
                Rebuild();
            }
        }

        public LayoutManager GetLayoutManager() => _layoutManager;

        /// <summary>
        /// The layout manager is only stored in this stub, and item views are added whether or not
        /// one is set, unlike AndroidX, which lays out no children without a layout manager.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) => _layoutManager = layout;

        public ItemAnimator GetItemAnimator() => _itemAnimator;

        public void SetItemAnimator(ItemAnimator animator)
        {
            _itemAnimator?.EndAnimations();
            _itemAnimator = animator;
        }

        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        public int ItemDecorationCount => _decorations.Count;

        public ItemDecoration GetItemDecorationAt(int index) => _decorations[index];

        /// <summary>
        /// The listener is dropped in this stub, unlike AndroidX, which lets it intercept and
        /// handle touch events on the list.
        /// </summary>
        public void AddOnItemTouchListener(IOnItemTouchListener listener)
        {
        }

        /// <summary>
        /// Both scroll calls do nothing in this stub, unlike AndroidX, which scrolls to the
        /// position through the layout manager.
        /// </summary>
        public void ScrollToPosition(int position)
        {
        }

        public void SmoothScrollToPosition(int position)
        {
        }

        public ViewHolder GetChildViewHolder(View child) => _holders.FirstOrDefault(h => h.ItemView == child);

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AdapterPosition ?? NoPosition;

        public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < _holders.Count ? _holders[position] : null;

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        internal int PositionOf(ViewHolder holder) => _holders.IndexOf(holder);

        /// <summary>Binds every item again, reusing holders of the same view type (notifyDataSetChanged).</summary>
        internal void Rebuild()
        {
            var pool = _holders.ToList();
            foreach (var holder in pool)
            {
                RemoveView(holder.ItemView);
                _adapter?.OnViewRecycled(holder);
            }

            _holders.Clear();
            var count = _adapter?.ItemCount ?? 0;
            for (var position = 0; position < count; position++)
            {
                var viewType = _adapter.GetItemViewType(position);
                var holder = pool.FirstOrDefault(h => h.ItemViewType == viewType);
                if (holder != null)
                {
                    pool.Remove(holder);
                }
                else
                {
                    holder = _adapter.CreateViewHolder(this, viewType);
                }

                Insert(position, holder);
                _adapter.BindViewHolder(holder, position);
            }

            foreach (var holder in pool)
            {
                holder.Owner = null;
            }
        }

        internal void OnItemRangeChanged(int start, int count)
        {
            if (!InSync(0))
            {
                return;
            }

            for (var position = start; position < start + count && position < _holders.Count; position++)
            {
                var holder = _holders[position];
                if (_adapter.GetItemViewType(position) != holder.ItemViewType)
                {
                    Recycle(holder);
                    holder = _adapter.CreateViewHolder(this, _adapter.GetItemViewType(position));
                    Insert(position, holder);
                    _adapter.BindViewHolder(holder, position);
                    continue;
                }

                var pre = _itemAnimator?.RecordPreLayoutInformation(_state, holder, ItemAnimator.FlagChanged, new List<Java.Lang.Object>());
                _adapter.BindViewHolder(holder, position);
                if (_itemAnimator != null)
                {
                    var post = _itemAnimator.RecordPostLayoutInformation(_state, holder);
                    _itemAnimator.AnimateChange(holder, holder, pre, post);
                }
            }
        }

        internal void OnItemRangeInserted(int start, int count)
        {
            if (!InSync(count))
            {
                return;
            }

            for (var position = start; position < start + count; position++)
            {
                var holder = _adapter.CreateViewHolder(this, _adapter.GetItemViewType(position));
                Insert(position, holder);
                _adapter.BindViewHolder(holder, position);
            }
        }

        internal void OnItemRangeRemoved(int start, int count)
        {
            if (!InSync(-count))
            {
                return;
            }

            foreach (var holder in _holders.Skip(start).Take(count).ToList())
            {
                Recycle(holder);
            }
        }

        internal void OnItemMoved(int from, int to)
        {
            if (!InSync(0) || from == to || from < 0 || to < 0 || from >= _holders.Count || to >= _holders.Count)
            {
                return;
            }

            var holder = _holders[from];
            _holders.RemoveAt(from);
            RemoveView(holder.ItemView);
            _holders.Insert(to, holder);
            AddView(holder.ItemView, to);
        }

        /// <summary>False (after rebuilding everything) when the adapter's count does not match the change.</summary>
        private bool InSync(int delta)
        {
            if (_adapter != null && _adapter.ItemCount == _holders.Count + delta)
            {
                return true;
            }

            Rebuild();
            return false;
        }

        private void Insert(int position, ViewHolder holder)
        {
            if (_holders.Remove(holder))
            {
                position = Math.Min(position, _holders.Count);
            }

            holder.Owner = this;
            _holders.Insert(position, holder);
            if (holder.ItemView.Parent is ViewGroup parent)
            {
                parent.RemoveView(holder.ItemView);
            }

            AddView(holder.ItemView, position, holder.ItemView.LayoutParameters as LayoutParams ?? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        private void Recycle(ViewHolder holder)
        {
            _holders.Remove(holder);
            RemoveView(holder.ItemView);
            holder.Owner = null;
            _adapter?.OnViewRecycled(holder);
        }

        public abstract class Adapter : Java.Lang.Object
        {
            public const long NoId = -1;

            internal List<RecyclerView> Observers { get; } = new List<RecyclerView>();

            public abstract int ItemCount { get; }

            /// <summary>
            /// The setter has no check in this stub, unlike AndroidX, which throws
            /// IllegalStateException when this changes while the adapter has registered observers.
            /// </summary>
            public bool HasStableIds { get; set; }

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoId;

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            /// <summary>Called when a holder leaves the list (the parameter is a ViewHolder; Xamarin types it Object).</summary>
            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType);
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position)
            {
                holder.BoundPosition = position;
                holder.ItemId = HasStableIds ? GetItemId(position) : NoId;
                OnBindViewHolder(holder, position);
            }

            public void NotifyDataSetChanged() => ForEach(r => r.Rebuild());

            public void NotifyItemChanged(int position) => ForEach(r => r.OnItemRangeChanged(position, 1));

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => ForEach(r => r.OnItemRangeChanged(positionStart, itemCount));

            public void NotifyItemInserted(int position) => ForEach(r => r.OnItemRangeInserted(position, 1));

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => ForEach(r => r.OnItemRangeInserted(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => ForEach(r => r.OnItemRangeRemoved(position, 1));

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => ForEach(r => r.OnItemRangeRemoved(positionStart, itemCount));

            public void NotifyItemMoved(int fromPosition, int toPosition) => ForEach(r => r.OnItemMoved(fromPosition, toPosition));

            private void ForEach(Action<RecyclerView> action)
            {
                foreach (var recyclerView in Observers.ToList())
                {
                    action(recyclerView);
                }
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView), "itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            public int ItemViewType { get; internal set; }

            public long ItemId { get; internal set; } = Adapter.NoId;

            /// <summary>The holder's position in its RecyclerView's adapter, or NoPosition.</summary>
            public int AdapterPosition => Owner != null ? Owner.PositionOf(this) : BoundPosition;

            /// <summary>
            /// LayoutPosition always equals AdapterPosition in this stub, unlike AndroidX, where
            /// the two can differ after a change until the next layout pass.
            /// </summary>
            public int LayoutPosition => AdapterPosition;

            /// <summary>
            /// When Owner is null, AdapterPosition gives the last bound position in this stub,
            /// unlike AndroidX, which gives NoPosition for a holder with no owning RecyclerView.
            /// </summary>
            internal RecyclerView Owner { get; set; }

            internal int BoundPosition { get; set; } = NoPosition;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public abstract class ItemAnimator : global::AndroidX.RecyclerView.Widget.ItemAnimator
        {
        }

        public interface IOnItemTouchListener : IJavaObject
        {
            bool OnInterceptTouchEvent(RecyclerView recyclerView, MotionEvent e);

            void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);

            void OnTouchEvent(RecyclerView recyclerView, MotionEvent e);
        }

        public class State : Java.Lang.Object
        {
        }
    }

    /// <summary>Drag and swipe support; SimulateMove is the host's drag of an item from one position to another.</summary>
    public class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int ActionStateIdle = 0;
        public const int ActionStateSwipe = 1;
        public const int ActionStateDrag = 2;
        public const int Up = 1;
        public const int Down = 2;
        public const int Left = 4;
        public const int Right = 8;
        public const int Start = 16;
        public const int End = 32;

        private readonly Callback _callback;
        private RecyclerView _recyclerView;

        public ItemTouchHelper(Callback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// A null recyclerView throws in this stub, unlike AndroidX, which accepts null to detach,
        /// detaches from any previous RecyclerView and also registers its touch handling.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView = recyclerView;
            recyclerView.AddItemDecoration(this);
        }

        /// <summary>
        /// GetMovementFlags is not consulted in this stub, unlike AndroidX, whose StartDrag does
        /// nothing unless the callback gives drag flags for the holder.
        /// </summary>
        public void StartDrag(RecyclerView.ViewHolder viewHolder) => _callback.OnSelectedChanged(viewHolder, ActionStateDrag);

        /// <summary>Host input: drags the item at from to to, one step at a time, and drops it.</summary>
        public void SimulateMove(int from, int to)
        {
            var holder = _recyclerView.FindViewHolderForAdapterPosition(from);
            if (holder == null)
            {
                return;
            }

            _callback.OnSelectedChanged(holder, ActionStateDrag);
            var step = Math.Sign(to - from);
            for (var position = from; position != to; position += step)
            {
                var target = _recyclerView.FindViewHolderForAdapterPosition(position + step);
                if (target == null || !_callback.OnMove(_recyclerView, holder, target))
                {
                    break;
                }
            }

            _callback.OnSelectedChanged(null, ActionStateIdle);
            _callback.ClearView(_recyclerView, holder);
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual bool IsItemViewSwipeEnabled => true;

            public virtual bool IsLongPressDragEnabled => true;

            /// <summary>
            /// The low byte is left empty in this stub, unlike AndroidX, which also puts swipeFlags
            /// | dragFlags there as the idle-state flags; for example, drag Up|Down (3) with swipe
            /// Left (4) gives 0x30400 here and 0x30407 in AndroidX.
            /// </summary>
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => (swipeFlags << 8) | (dragFlags << 16);

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
            }

            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
            {
            }
        }
    }
}
