/*
 * Makes a target member follow an observable of a different type. On each change the new source
 * value is run through the converter, and the converted result is handed, with the target, to the
 * setter action.
 */
using System;

namespace AlnoNo.Bindings
{
    public class ActionBindingWithConverter<TTarget, TTargetValue, TSourceValue> : ObservableObjectBinding<TTarget, TSourceValue>
        where TTarget : class
    {
        public ActionBindingWithConverter(TTarget target, ObservableObject<TSourceValue> observable, Action<TTarget, TTargetValue> action, Func<TSourceValue, TTargetValue> converter) : base(target, observable)
        {
            _action = action;
            _converter = converter;
        }

        #region Overrides

        protected override void OnValueChanged(ObservableObject<TSourceValue> sender, TTarget target, ValueChangedEventArgs<TSourceValue> e)
        {
            // The converter runs on every change before the action. If it throws, the action is
            // skipped for that change and the exception leaves this override.
            _action.Invoke(target, _converter.Invoke(e.NewValue));
        }

        #endregion

        #region Fields

        private readonly Action<TTarget, TTargetValue> _action;
        private readonly Func<TSourceValue, TTargetValue> _converter;

        #endregion
    }
}
