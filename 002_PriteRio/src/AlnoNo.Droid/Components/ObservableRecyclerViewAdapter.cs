/*
 * Generic RecyclerView adapter over an enumerable of items, bound through ItemViewHolder
 * subclasses. When the items are an ObservableCollection it subscribes to CollectionChanged and
 * turns each change into the matching fine-grained Notify call, so additions, removals and moves
 * animate; other enumerables need SetItems or Refresh. It also keeps multi-select and up/down move
 * mode flags, toggles membership in a caller-supplied selected list, and raises events for
 * selection, mode changes and added items. Subclasses supply holder creation and may override
 * layout, id and bind hooks.
 */
using AndroidX.RecyclerView.Widget;
using AlnoNo.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.Views;

namespace AlnoNo.Droid.Components
{
    public abstract class ObservableRecyclerViewAdapter<TViewModel, TItem, THolder> : RecyclerView.Adapter, IObservableRecyclerViewAdapter<TItem>
        where TViewModel : ViewModelBase
        where THolder : ItemViewHolder<TItem>
    {
        // UI
        private readonly int _layoutId;
        /// <summary>
        /// Owned by the caller and set only through SetSelectedItems; while null, selection
        /// toggling does nothing and IsItemSelected reports false.
        /// </summary>
        private IList<TItem> _selectedItems;
        private bool _isMultiSelectableMode;
        private bool _isUpDownMoveMode;

        // Adapter
        private IEnumerable<TItem> _items;
      

        public event EventHandler<TItem> ItemSelected;
        public event EventHandler<bool> IsMultiSelectableModeChanged;
        public event EventHandler<bool> IsUpDownMoveModeChanged;
        public event EventHandler<TItem> ItemAdded;
        public event EventHandler<int> ItemAddedAtIndex;
        

        /// <summary>
        /// Items may be null, which yields an ItemCount of zero; layoutId 0 means OnGetViewId must
        /// be overridden.
        /// </summary>
        protected ObservableRecyclerViewAdapter(TViewModel viewModel, IEnumerable<TItem> items = null, int layoutId = 0)
        {
            ViewModel = viewModel;
            _items = items;
            _layoutId = layoutId;

            // Subscribe to collection changes
            if (_items is ObservableCollection<TItem> collection)
            {
                collection.CollectionChanged += OnCollectionChanged;
            }
        }

        /// <summary>
        /// Drops the CollectionChanged handler so the collection no longer holds a reference to
        /// this adapter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe
                if (_items is ObservableCollection<TItem> collection)
                {
                    collection.CollectionChanged -= OnCollectionChanged;
                }
            }

            base.Dispose(disposing);
        }

        #region Base Recycler View Adapter methods

        /// <summary>
        /// Count() and ElementAt use list access when the items support it and otherwise walk the
        /// sequence from its start.
        /// </summary>
        public override int ItemCount => _items?.Count() ?? 0;

        public virtual int SelectedItemsCount => _selectedItems?.Count() ?? 0;

        public bool IsMultiSelectableMode
        {
            get => _isMultiSelectableMode;
            set
            {
                if (_isMultiSelectableMode != value)
                {
                    _isMultiSelectableMode = value;
                    OnIsMultiSelectableModeChanged();
                }
            }
        }

        public bool IsUpDownMovableMode
        {
            get => _isUpDownMoveMode; 
            set
            {
                if (_isUpDownMoveMode != value)
                {
                    _isUpDownMoveMode = value;
                    OnIsUpDownMoveModeChanged();
                }
            }
        }

        // Common properties
        public TViewModel ViewModel { get; }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (position < 0) return;

            var itemHolder = (THolder)holder;
            var item = _items.ElementAt(position);

            OnPreUnbind(itemHolder, item);
            // Unbinding first is required because Bind ignores a holder that is still bound, so a
            // recycled holder would keep showing its old item.
            itemHolder.Unbind();
            OnPostUnbind(itemHolder, item);

            OnPreBind(itemHolder, item);
            itemHolder.Bind(_items.ElementAt(position));
            OnPostBind(itemHolder, item);
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            RecyclerView = recyclerView;
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            base.OnDetachedFromRecyclerView(recyclerView);
            RecyclerView = null;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            int layoutId = OnGetViewId(viewType);
            var view = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
            return CreateNewViewHolder(view, viewType);
        }

        public TItem GetItem(int position) => _items.ElementAt(position);

        public override long GetItemId(int position)
        {
            long itemId = GetItemId(_items.ElementAt(position));
            // A negative id from the item overload, such as the default -1, falls back to the base
            // adapter's id for the position.
            return itemId < 0 ? base.GetItemId(position) : itemId;
        }

        /// <summary>
        /// An animated refresh reports every position as changed so the item animator can run
        /// change animations, e.g. in SlidingAnimator; otherwise the whole data set is invalidated.
        /// </summary>
        public void Refresh(bool animated)
        {
            if (animated)
            {
                // Refresh data
                NotifyItemRangeChanged(0, ItemCount); 
            }
            else
            {
                NotifyDataSetChanged();
            }
        }

        public void SetItems(IEnumerable<TItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Passing the same instance again does nothing, not even a refresh.
            if (_items != items)
            {
                // Unsubscribe from old items
                if (_items is ObservableCollection<TItem> oldCollection)
                {
                    oldCollection.CollectionChanged -= OnCollectionChanged;
                }

                _items = items;

                // Subscribe to new items
                if (_items is ObservableCollection<TItem> newCollection)
                {
                    newCollection.CollectionChanged += OnCollectionChanged;
                }

                // Restores the default animator, replacing any SlidingAnimator installed by a
                // multi-select mode change.
                RecyclerView?.SetItemAnimator(new DefaultItemAnimator());
                // Refresh the adapter
                Refresh(animated: false);
            }
        }

        public void SetSelectedItems(IList<TItem> selectedItems)
        {
            _selectedItems = selectedItems;
        }

        #endregion

        protected RecyclerView RecyclerView { get; private set; }

        protected abstract THolder CreateNewViewHolder(View layout, int viewType);

        protected virtual long GetItemId(TItem item) => -1;

        protected virtual int OnGetViewId(int viewType)
        {
            if (_layoutId == 0)
            {
                throw new InvalidOperationException("No layoutId provided on adapter constructor, " +
                    "you need to override OnGetViewId and provide a valid resource is for this viewType.");
            }

            return _layoutId;
        }

        protected virtual bool IsItemSelected(TItem item) => _selectedItems?.Contains(item) == true;

        /// <summary>
        /// ItemSelected fires on every call with the holder as sender; the selected list is toggled
        /// only in multi-select mode, e.g. selecting an item already in it removes it.
        /// </summary>
        protected virtual void OnItemSelected(THolder holder, TItem item)
        {
            ItemSelected?.Invoke(holder, item);

            // Update selected items
            if (IsMultiSelectableMode)
            {
                if (_selectedItems == null) return;

                if (_selectedItems.Contains(item))
                {
                    _selectedItems.Remove(item);
                }
                else
                {
                    _selectedItems.Add(item);
                }
            }
        }

        protected virtual void OnPreBind(THolder holder, TItem item) { }

        protected virtual void OnPostBind(THolder holder, TItem item) { }

        protected virtual void OnPreUnbind(THolder holder, TItem item) { }

        protected virtual void OnPostUnbind(THolder holder, TItem item) { }

        // Private methods

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each collection action maps to the Notify call with the same index so RecyclerView
            // updates only the affected rows; Replace refreshes both the old and new index, and an
            // unknown action throws.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NotifyItemInserted reports one row at the starting index; ItemAdded
                    // listeners then receive the item already present at that index.
                    NotifyItemInserted(e.NewStartingIndex);
                    OnItemAdded(e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    NotifyItemRemoved(e.OldStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    NotifyItemChanged(e.OldStartingIndex);
                    NotifyItemChanged(e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Move:
                    NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    NotifyDataSetChanged();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For an ObservableCollection, Move raises CollectionChanged and the handler issues
        /// NotifyItemMoved, so no notification is sent here; a plain list has its two entries
        /// exchanged and is notified directly. Both give the same order for adjacent positions,
        /// e.g. Swap(0, 1) on [A, B, C] yields [B, A, C]; any other enumerable is left unchanged.
        /// </summary>
        protected void Swap(int fromPosition, int toPosition)
        {
            if (_items is ObservableCollection<TItem> collection)
            {
                collection.Move(fromPosition, toPosition);
            }
            else if (_items is IList<TItem> list)
            {
                TItem item = list[fromPosition];
                list[fromPosition] = list[toPosition];
                list[toPosition] = item;

                NotifyItemMoved(fromPosition, toPosition);
            }
        }


        /// <summary>
        /// ItemAddedAtIndex is raised before ItemAdded.
        /// </summary>
        private void OnItemAdded(int index)
        {
            ItemAddedAtIndex?.Invoke(this, index);
            ItemAdded?.Invoke(this, GetItem(index));
        }

        /// <summary>
        /// Installs a SlidingAnimator before the animated refresh so the change pass runs through
        /// its AnimateChange; with no attached RecyclerView only the event fires.
        /// </summary>
        private void OnIsMultiSelectableModeChanged()
        {
            IsMultiSelectableModeChanged?.Invoke(this, this.IsMultiSelectableMode);

            if (RecyclerView != null)
            {
                RecyclerView.SetItemAnimator(new SlidingAnimator(new SelectableSlidingValueProvider()));
                Refresh(animated: true);
            }
        }

        /// <summary>
        /// Refreshes with whatever item animator is current; unlike the multi-select change, it
        /// installs none.
        /// </summary>
        private void OnIsUpDownMoveModeChanged()
        {
            IsUpDownMoveModeChanged?.Invoke(this, this.IsUpDownMovableMode);

            if (RecyclerView != null)
            {
                Refresh(animated: true);
            }
        }
    }

}
