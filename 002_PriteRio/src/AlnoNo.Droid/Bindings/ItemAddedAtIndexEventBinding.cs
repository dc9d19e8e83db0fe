/*
 * Relays the index an observable RecyclerView adapter reports through ItemAddedAtIndex to an int
 * action. Subscribing and unsubscribing both go through the base OnEvent handler.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Bindings
{
    public class ItemAddedAtIndexEventBinding<TItem>
        : EventBinding<int>
    {
        public ItemAddedAtIndexEventBinding(IObservableRecyclerViewAdapter<TItem> target, Action<int> action)
            : base(target, action)
        {
        }

        protected override void DoBind()
        {
            ((IObservableRecyclerViewAdapter<TItem>)Target).ItemAddedAtIndex += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((IObservableRecyclerViewAdapter<TItem>)Target).ItemAddedAtIndex -= OnEvent;
        }
    }
}
