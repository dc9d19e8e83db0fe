using AlnoNo.Bindings;
using AlnoNo.Droid.Widgets;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Custom dialog dismiss event binding.
    /// </summary>
    public class CustomDialogDismissEventBinding : EventBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDialogDismissEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public CustomDialogDismissEventBinding(CustomDialog target, Action action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((CustomDialog)Target).DismissEvent += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((CustomDialog)Target).DismissEvent -= OnEvent;
        }
    }
}
