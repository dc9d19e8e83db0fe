/*
 * Runs an action whenever an IClickable target raises Click. It subscribes on Bind and
 * unsubscribes on Unbind.
 */
using System;

namespace AlnoNo.Bindings
{
    public class ClickableEventBinding : EventBinding
    {
        public ClickableEventBinding(IClickable target, Action action) : base(target, action)
        {
        }

        #region Methods

        protected override void DoBind()
        {
            ((IClickable)Target).Click += OnEvent;
        }

        protected override void DoUnbind()
        {
            ((IClickable)Target).Click -= OnEvent;
        }

        #endregion
    }
}
