/*
 * Passes each new value of a watched ObservableObject straight to a single-argument action. No
 * target object is involved, so the action alone decides what the change affects.
 */
using System;

namespace AlnoNo.Bindings
{
    public class ActionBinding<TValue> : ObservableObjectBinding<TValue>
    {
        public ActionBinding(ObservableObject<TValue> observable, Action<TValue> action) : base(observable)
        {
            _action = action;
        }

        #region Overrides

        protected override void OnValueChanged(ObservableObject<TValue> sender, ValueChangedEventArgs<TValue> e)
        {
            _action.Invoke(e.NewValue);
        }

        #endregion

        #region Fields

        private readonly Action<TValue> _action;

        #endregion
    }
}
