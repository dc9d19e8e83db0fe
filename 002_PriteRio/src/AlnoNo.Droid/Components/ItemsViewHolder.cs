using System;
using Android.Views;
using Android.Widget;
using AlnoNo.Droid.Bindings;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// A list item view that a bind action fills; the bindings it adds end when the item is unbound.
    /// </summary>
    public class ItemsViewHolder<TItem> : ItemViewHolder<TItem>
    {
        private readonly Action<ItemsViewHolder<TItem>, TItem> _bind;

        public ItemsViewHolder(View itemView, Action<ItemsViewHolder<TItem>, TItem> bind)
            : base(itemView)
        {
            _bind = bind;
        }

        /// <summary>
        /// Bindings that the bind action adds here are removed on unbind.
        /// </summary>
        public BindingManager BindingManager { get; } = new BindingManager();

        public TView Find<TView>(int viewId) where TView : View
        {
            return ItemView.FindViewById<TView>(viewId);
        }

        /// <summary>
        /// Shows the text in the text view, or hides the view when there is no text.
        /// </summary>
        public TextView SetText(int viewId, string text)
        {
            var textView = Find<TextView>(viewId);
            textView.Text = text;
            // Only null hides the view. An empty string keeps it visible.
            textView.Visibility = text == null ? ViewStates.Gone : ViewStates.Visible;
            return textView;
        }

        public override void DoBind(TItem item)
        {
            _bind(this, item);
        }

        public override void DoUnbind()
        {
            // Removing the bindings stops a recycled view from updating for its previous item.
            BindingManager.RemoveAllBindings();
        }
    }
}
