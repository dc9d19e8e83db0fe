/*
 * Runs an action whenever a command's CanExecuteChanged event fires, typically to refresh the
 * enabled state of a control. The subscription follows the Bind and Unbind life cycle of the base
 * class.
 */
using System;
using System.Windows.Input;

namespace AlnoNo.Bindings
{
    public class CanExecuteChangedEventBinding : EventBinding
    {
        public CanExecuteChangedEventBinding(ICommand target, Action action) : base(target, action)
        {
        }

        #region Methods

        /// <summary>
        /// The constructor accepts only ICommand, so this cast cannot fail. Unsubscribing with the
        /// same method group removes the delegate added here.
        /// </summary>
        protected override void DoBind()
        {
            ((ICommand)Target).CanExecuteChanged += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((ICommand)Target).CanExecuteChanged -= OnEvent;
        }

        #endregion
    }
}
