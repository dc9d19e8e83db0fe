using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Components.Settings.Types;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Astro changed event binding.
    /// </summary>
    public class AstroChangedEventBinding : EventBinding<AstroSetting>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AstroChangedEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public AstroChangedEventBinding(SettingEntries target, Action<AstroSetting> action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((SettingEntries)Target).AstroChanged += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((SettingEntries)Target).AstroChanged -= OnEvent;
        }
    }
}
