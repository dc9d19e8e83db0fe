using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// Lists items with the layout given for each; a bind action fills the item views, and a tap on one selects its item.
    /// </summary>
    public class ItemsAdapter<TViewModel, TItem> : ObservableRecyclerViewAdapter<TViewModel, TItem, ItemsViewHolder<TItem>>
        where TViewModel : ViewModelBase
    {
        private readonly Action<ItemsViewHolder<TItem>, TItem> _bind;

        public ItemsAdapter(TViewModel viewModel, IEnumerable<TItem> items, int layoutId, Action<ItemsViewHolder<TItem>, TItem> bind)
            : base(viewModel, items, layoutId)
        {
            _bind = bind;
        }

        /// <summary>
        /// Gets or sets the layout of each item, when the items do not all share the adapter's layout.
        /// </summary>
        public Func<TItem, int> LayoutSelector { get; set; }

        public override int GetItemViewType(int position)
        {
            // View type 0 means the adapter's own layout. Any other value is used as the layout
            // resource id itself.
            return LayoutSelector?.Invoke(GetItem(position)) ?? 0;
        }

        /// <summary>
        /// Shows the items in the recycler view as a divided vertical list.
        /// </summary>
        public void Attach(RecyclerView recyclerView)
        {
            // IncludeLastItem also draws a divider after the last item.
            recyclerView.AddItemDecoration(new CustomDividerItemDecoration(recyclerView.Context) { IncludeLastItem = true });
            recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
            recyclerView.SetAdapter(this);
        }

        protected override int OnGetViewId(int viewType)
        {
            return viewType != 0 ? viewType : base.OnGetViewId(viewType);
        }

        protected override ItemsViewHolder<TItem> CreateNewViewHolder(View layout, int viewType)
        {
            var holder = new ItemsViewHolder<TItem>(layout, _bind);
            // BoundItem is read at tap time, so a recycled view selects the item it currently
            // shows.
            layout.Click += (sender, e) => OnItemSelected(holder, holder.BoundItem);
            return holder;
        }
    }
}
