/*
 * Holds one value and changes it only through SetValue. An equal value is ignored unless the call
 * is forced. Otherwise the value is stored, then the constructor's callback runs, then
 * ValueChanged is raised with the old and new value. Notify and the listener helpers build on this
 * path.
 */
using System;
using System.Collections.Generic;

namespace AlnoNo.Bindings
{
    /// <summary>
    /// Holds a value and raises <see cref="ValueChanged"/> when it changes.
    /// </summary>
    public class ObservableObject<T>
    {
        private readonly Action<T> _onChanged;
        private T _value;

        public ObservableObject(T initialValue = default)
        {
            _value = initialValue;
        }

        public ObservableObject(T initialValue, Action<T> onChanged) : this(initialValue)
        {
            _onChanged = onChanged;
        }

        public event EventHandler<ValueChangedEventArgs<T>> ValueChanged;

        public T Value
        {
            get => _value;
            set => SetValue(value);
        }

        /// <summary>
        /// Sets the value; listeners are told when it differs, or always when <paramref name="forceEventTrigger"/> is true.
        /// </summary>
        public void SetValue(T value, bool? forceEventTrigger = false)
        {
            // A null forceEventTrigger counts as not forced. Equality uses the default comparer of
            // T.
            if (forceEventTrigger != true && EqualityComparer<T>.Default.Equals(_value, value))
            {
                return;
            }

            // The old value is kept so the event args can carry both values.
            var oldValue = _value;
            _value = value;
            _onChanged?.Invoke(value);
            ValueChanged?.Invoke(this, new ValueChangedEventArgs<T>(oldValue, value));
        }

        /// <summary>
        /// Tells the listeners again about the current value.
        /// </summary>
        public void Notify()
        {
            // Old and new value in the event args are the same here.
            SetValue(_value, true);
        }

        public void AddValueChangeListener(Action<T> listener)
        {
            // The wrapping lambda is what gets subscribed, so the listener cannot be removed later
            // with ValueChanged -=.
            ValueChanged += (sender, e) => listener(e.NewValue);
        }

        public void AddValueChangeListener<TState>(Action<T, TState> listener, TState state)
        {
            ValueChanged += (sender, e) => listener(e.NewValue, state);
        }

        public bool IsDefaultValue => EqualityComparer<T>.Default.Equals(_value, default);

        public static implicit operator T(ObservableObject<T> observable)
        {
            // A null observable converts to default(T).
            return observable == null ? default : observable.Value;
        }

        public override string ToString()
        {
            return _value?.ToString();
        }
    }
}
