using Android.App;
using AlnoNo.Bindings;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Dialog dismiss event binding.
    /// </summary>
    public class DialogDismissEventBinding : EventBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DialogDismissEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public DialogDismissEventBinding(Dialog target, Action action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((Dialog)Target).DismissEvent += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((Dialog)Target).DismissEvent -= OnEvent;
        }
    }
}
