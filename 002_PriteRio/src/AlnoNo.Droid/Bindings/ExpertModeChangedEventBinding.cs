using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Expert mode changed event binding.
    /// </summary>
    public class ExpertModeChangedEventBinding : EventBinding<bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpertModeChangedEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public ExpertModeChangedEventBinding(SettingEntries target, Action<bool> action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((SettingEntries)Target).ExpertModeChanged += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((SettingEntries)Target).ExpertModeChanged -= OnEvent;
        }
    }
}
