/*
 * Pushes the IList held by an ObservableObject into the RecyclerView adapter's selection through
 * SetSelectedItems on every change. The adapter is read fresh each time rather than cached.
 */
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using AlnoNo.Bindings;
using AlnoNo.Droid.Components;

namespace AlnoNo.Droid.Bindings
{
    public class RecyclerViewSelectedItemsBinding<T> : ObservableObjectBinding<RecyclerView, IList<T>>
    {
        public RecyclerViewSelectedItemsBinding(RecyclerView target, ObservableObject<IList<T>> observableObject)
            : base(target, observableObject)
        {
        }

        /// <summary>
        /// A plain list gets its own ObservableObject wrapper, so both overloads share one change
        /// path.
        /// </summary>
        public RecyclerViewSelectedItemsBinding(RecyclerView target, IList<T> list)
            : base(target, new ObservableObject<IList<T>>(list))
        {
        }

        protected override void OnValueChanged(ObservableObject<IList<T>> sender, RecyclerView target, ValueChangedEventArgs<IList<T>> e)
        {
            var adapter = target.GetAdapter();
            // A missing adapter, or one of another item type, leaves the selection untouched
            // without error.
            if (adapter is IObservableRecyclerViewAdapter<T> observableAdapter)
            {
                observableAdapter.SetSelectedItems(e.NewValue);
            }
        }
    }
}
