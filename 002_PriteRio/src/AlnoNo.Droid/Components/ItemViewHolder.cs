/*
 * Base view holders that track which item they show. Bind and Unbind are guarded by IsBound, so a
 * second Bind without an Unbind in between is ignored, and the subclass hooks DoBind and DoUnbind
 * run at most once per binding. Rebind replays unbind then bind with the same item. The
 * two-parameter variant also carries a view model handed in at construction.
 */
using AndroidX.RecyclerView.Widget;
using AlnoNo.ViewModels;
using System;

namespace AlnoNo.Droid.Components
{
    public abstract class ItemViewHolder<TItem> : RecyclerView.ViewHolder
    {
        protected ItemViewHolder(Android.Views.View itemView)
            : base(itemView)
        { }

        /// <summary>
        /// Constructor used when wrapping an existing Java instance through its JNI handle.
        /// </summary>
        protected ItemViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public bool IsBound { get; private set; }

        public TItem BoundItem { get; private set; }

        public void Bind(TItem item)
        {
            if (!IsBound)
            {
                BoundItem = item;
                DoBind(item);
                // Set only after DoBind returns, so BoundItem is already available inside DoBind
                // while IsBound is still false there.
                IsBound = true;
            }
        }

        public void Unbind()
        {
            if (IsBound)
            {
                DoUnbind();

                BoundItem = default;
                IsBound = false;
            }
        }

        public virtual void Rebind()
        {
            if (!IsBound) return;

            var currentBoundItem = BoundItem;

            Unbind();
            Bind(currentBoundItem);
        }

        // Contract

        public abstract void DoBind(TItem item);

        public virtual void DoUnbind() { }
    }

    public abstract class ItemViewHolder<TViewModel, TItem> : ItemViewHolder<TItem>
        where TViewModel : ViewModelBase
    {
        protected ItemViewHolder(TViewModel viewModel, Android.Views.View itemView) : base(itemView)
        {
            ViewModel = viewModel;
        }

        protected ItemViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public TViewModel ViewModel { get; }
    }
}
