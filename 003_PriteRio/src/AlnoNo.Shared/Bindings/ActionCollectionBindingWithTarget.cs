/*
 * Calls an action with the target and the whole observable collection whenever that collection
 * changes. The action can rebuild target state from the current contents instead of applying
 * individual add or remove steps.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace AlnoNo.Bindings
{
    public class ActionCollectionBinding<TTarget, TValue> : ObservableCollectionBinding<TTarget, TValue>
        where TTarget : class
    {
        public ActionCollectionBinding(TTarget target, ObservableCollection<TValue> observable, Action<TTarget, ObservableCollection<TValue>> action) : base(target, observable)
        {
            _action = action;
        }

        #region Overrides

        protected override void OnCollectionChanged(ObservableCollection<TValue> sender, TTarget target, NotifyCollectionChangedEventArgs e)
        {
            // Passes sender, the collection itself, rather than the change arguments. The action
            // therefore works on the full current state after each change.
            _action.Invoke(target, sender);
        }

        #endregion

        #region Fields

        private readonly Action<TTarget, ObservableCollection<TValue>> _action;

        #endregion
    }
}
