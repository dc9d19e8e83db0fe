/*
 * Forwards every change of an observable value, unconverted, to an action that receives both the
 * bound target and the new value. It shares its class name with the single-argument ActionBinding
 * and differs only in generic arity.
 */
using System;

namespace AlnoNo.Bindings
{
    public class ActionBinding<TTarget, TValue> : ObservableObjectBinding<TTarget, TValue>
        where TTarget : class
    {
        public ActionBinding(TTarget target, ObservableObject<TValue> observable, Action<TTarget, TValue> action) : base(target, observable)
        {
            _action = action;
        }

        #region Overrides

        protected override void OnValueChanged(ObservableObject<TValue> sender, TTarget target, ValueChangedEventArgs<TValue> e)
        {
            _action.Invoke(target, e.NewValue);
        }

        #endregion

        #region Fields

        private readonly Action<TTarget, TValue> _action;

        #endregion
    }
}
