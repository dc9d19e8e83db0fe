/*
 * Binds to an ObservableObject without a separate target, passing the observable itself to
 * BindingBase as the target. While bound, ValueChanged events are forwarded to OnValueChanged, and
 * DoExecute pushes the current value.
 */
namespace AlnoNo.Bindings
{
    /// <summary>
    /// Runs <see cref="OnValueChanged"/> whenever the observed value changes, and on <see cref="IBinding.Execute"/>.
    /// </summary>
    public abstract class ObservableObjectBinding<TValue> : BindingBase
    {
        private readonly ObservableObject<TValue> _observable;

        protected ObservableObjectBinding(ObservableObject<TValue> observable) : base(observable)
        {
            _observable = observable;
        }

        protected abstract void OnValueChanged(ObservableObject<TValue> sender, ValueChangedEventArgs<TValue> e);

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
            // Execute passes the current value as both old and new, so subclasses cannot assume
            // OldValue differs from NewValue.
            OnValueChanged(_observable, new ValueChangedEventArgs<TValue>(_observable.Value, _observable.Value));
        }

        private void OnObservableValueChanged(object sender, ValueChangedEventArgs<TValue> e)
        {
            OnValueChanged(_observable, e);
        }
    }
}
