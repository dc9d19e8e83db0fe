/*
 * Relays the item an observable RecyclerView adapter reports through ItemSelected to an action
 * taking that item. Bind and unbind attach and detach the base OnEvent handler.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Bindings
{
    public class ItemSelectedEventBinding<TItem>
        : EventBinding<TItem>
    {
        public ItemSelectedEventBinding(IObservableRecyclerViewAdapter<TItem> target, Action<TItem> action)
            : base(target, action)
        {
        }

        protected override void DoBind()
        {
            ((IObservableRecyclerViewAdapter<TItem>)Target).ItemSelected += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((IObservableRecyclerViewAdapter<TItem>)Target).ItemSelected -= OnEvent;
        }
    }
}
