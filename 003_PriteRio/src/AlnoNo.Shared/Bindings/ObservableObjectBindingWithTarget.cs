/*
 * Binds an ObservableObject to a separate target object, which BindingBase receives as its target.
 * While bound, each ValueChanged event is forwarded to OnValueChanged together with the target.
 * DoExecute pushes the current value once.
 */
namespace AlnoNo.Bindings
{
    /// <summary>
    /// Runs <see cref="OnValueChanged"/> for its target whenever the observed value changes, and on <see cref="IBinding.Execute"/>.
    /// </summary>
    public abstract class ObservableObjectBinding<TTarget, TValue> : BindingBase
        where TTarget : class
    {
        private readonly TTarget _target;
        private readonly ObservableObject<TValue> _observable;

        /// <summary>
        /// The observable is kept here only for subscribing; it is not handed to BindingBase.
        /// </summary>
        protected ObservableObjectBinding(TTarget target, ObservableObject<TValue> observable) : base(target)
        {
            _target = target;
            _observable = observable;
        }

        protected abstract void OnValueChanged(ObservableObject<TValue> sender, TTarget target, ValueChangedEventArgs<TValue> e);

        protected override void DoBind()
        {
            _observable.ValueChanged += OnObservableValueChanged;
        }

        protected override void DoUnbind()
        {
            _observable.ValueChanged -= OnObservableValueChanged;
        }

        protected override void DoExecute()
        {
            // Old and new value are both the current value, since no change took place.
            OnValueChanged(_observable, _target, new ValueChangedEventArgs<TValue>(_observable.Value, _observable.Value));
        }

        private void OnObservableValueChanged(object sender, ValueChangedEventArgs<TValue> e)
        {
            OnValueChanged(_observable, _target, e);
        }
    }
}
