/*
 * Keeps a target in step with an observable collection through a converter. After any collection
 * change, the whole collection is reduced to a single target value, such as a count or a joined
 * string, and handed to the setter.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace AlnoNo.Bindings
{
    public class ActionCollectionBindingWithConverter<TTarget, TTargetValue, TSourceValue> : ObservableCollectionBinding<TTarget, TSourceValue>
        where TTarget : class
    {
        public ActionCollectionBindingWithConverter(TTarget target, ObservableCollection<TSourceValue> observable, Action<TTarget, TTargetValue> action, Func<ObservableCollection<TSourceValue>, TTargetValue> converter) : base(target, observable)
        {
            _action = action;
            _converter = converter;
        }

        #region Overrides

        protected override void OnCollectionChanged(ObservableCollection<TSourceValue> sender, TTarget target, NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are ignored. Whether items were added, removed or reset, the
            // converter sees the current full collection, so the target always gets a value
            // recomputed from all items.
            _action.Invoke(target, _converter.Invoke(sender));
        }

        #endregion

        #region Fields

        private readonly Action<TTarget, TTargetValue> _action;
        private readonly Func<ObservableCollection<TSourceValue>, TTargetValue> _converter;

        #endregion
    }
}
