using Android.Text;
using Google.Android.Material.TextField;
using AlnoNo.Bindings;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Text change binding.
    /// </summary>
    public class TextChangedEventBinding : EventBinding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextChangedEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public TextChangedEventBinding(TextInputEditText target, Action action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((TextInputEditText)Target).TextChanged += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((TextInputEditText)Target).TextChanged -= OnEvent;
        }
    }
}
