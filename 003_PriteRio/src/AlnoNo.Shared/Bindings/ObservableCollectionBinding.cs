/*
 * Binds a target to an ObservableCollection. DoBind and DoUnbind attach and detach one handler on
 * CollectionChanged. DoExecute replays the whole collection to OnCollectionChanged as a Reset, so
 * a subclass can rebuild the target.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace AlnoNo.Bindings
{
    /// <summary>
    /// Runs <see cref="OnCollectionChanged"/> for its target whenever the observed collection changes, and on <see cref="IBinding.Execute"/>.
    /// </summary>
    public abstract class ObservableCollectionBinding<TTarget, TValue> : BindingBase
        where TTarget : class
    {
        private readonly TTarget _target;
        private readonly ObservableCollection<TValue> _observable;

        protected ObservableCollectionBinding(TTarget target, ObservableCollection<TValue> observable) : base(target)
        {
            _target = target;
            _observable = observable;
        }

        protected abstract void OnCollectionChanged(ObservableCollection<TValue> sender, TTarget target, NotifyCollectionChangedEventArgs e);

        protected override void DoBind()
        {
            // DoUnbind uses the same method group, so removing it detaches exactly this handler.
            _observable.CollectionChanged += OnObservableCollectionChanged;
        }

        protected override void DoUnbind()
        {
            _observable.CollectionChanged -= OnObservableCollectionChanged;
        }

        protected override void DoExecute()
        {
            // A Reset carries no items, so the subclass has to read the whole collection from
            // sender.
            OnCollectionChanged(_observable, _target, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnObservableCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(_observable, _target, e);
        }
    }
}
