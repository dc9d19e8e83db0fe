/*
 * Pushes the IEnumerable held by an ObservableObject into the RecyclerView's adapter through
 * SetItems each time the value changes. The adapter is fetched on every change, so one set on the
 * view after binding still receives later values.
 */
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Bindings
{
    public class RecyclerViewItemsBinding<T> : ObservableObjectBinding<RecyclerView, IEnumerable<T>>
    {
        public RecyclerViewItemsBinding(RecyclerView target, ObservableObject<IEnumerable<T>> observableObject)
            : base(target, observableObject)
        {
        }

        /// <summary>
        /// A plain list is wrapped in a fresh ObservableObject, so it travels the same change path
        /// as the observable overload.
        /// </summary>
        public RecyclerViewItemsBinding(RecyclerView target, IEnumerable<T> list)
            : base(target, new ObservableObject<IEnumerable<T>>(list))
        {
        }

        protected override void OnValueChanged(ObservableObject<IEnumerable<T>> sender, RecyclerView target, ValueChangedEventArgs<IEnumerable<T>> e)
        {
            var adapter = target.GetAdapter();
            // If there is no adapter, or it is not an IObservableRecyclerViewAdapter of the same
            // T, the new value is dropped without error.
            if (adapter is IObservableRecyclerViewAdapter<T> observableAdapter)
            {
                observableAdapter.SetItems(e.NewValue);
            }
        }
    }
}
