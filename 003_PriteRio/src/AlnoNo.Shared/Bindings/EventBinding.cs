/*
 * Provides event-driven bindings with and without event arguments. Subclasses attach OnEvent to a
 * concrete event in DoBind and detach it in DoUnbind, and OnEvent forwards each firing to the
 * stored action. Execute invokes the same path by hand with placeholder arguments, so the action
 * runs once without the event.
 */
using System;

namespace AlnoNo.Bindings
{
    public abstract class EventBinding : BindingBase
    {
        #region Constructors

        protected EventBinding(object target, Action action) : base(target)
        {
            // Null actions are rejected here, which is why OnEvent can invoke the action without a
            // check.
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        #endregion

        #region Overrides

        protected override void DoExecute()
        {
            // A manual Execute passes a null sender and EventArgs.Empty. The action takes no
            // arguments, so it cannot tell this call from a real event.
            OnEvent(null, EventArgs.Empty);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Passing OnEvent as a method group gives delegates that compare equal for the same
        /// instance. This is what lets -= in DoUnbind remove the handler added in DoBind.
        /// </summary>
        protected void OnEvent(object sender, EventArgs e)
        {
            _action.Invoke();
        }

        #endregion

        #region Fields

        private readonly Action _action;

        #endregion
    }

    /// <summary>
    /// Same life cycle as the non-generic version, except that the event arguments reach the
    /// action.
    /// </summary>
    public abstract class EventBinding<TEventArgs> : BindingBase
    {
        #region Constructors

        protected EventBinding(object target, Action<TEventArgs> action) : base(target)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        #endregion

        #region Overrides

        protected override void DoExecute()
        {
            // For reference-type arguments, such as NotifyCollectionChangedEventArgs, default is
            // null. An action used with Execute must therefore accept null arguments.
            OnEvent(null, default(TEventArgs));
        }

        #endregion

        #region Methods

        protected void OnEvent(object sender, TEventArgs e)
        {
            _action.Invoke(e);
        }

        #endregion

        #region Fields

        private readonly Action<TEventArgs> _action;

        #endregion
    }
}
