using System;

namespace AlnoNo.Bindings
{
    /// <summary>
    /// Both values are equal when raised through Notify or a binding's Execute.
    /// </summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
