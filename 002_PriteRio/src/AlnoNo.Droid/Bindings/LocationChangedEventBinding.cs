using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Xml.Models;
using System;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Location changed event binding.
    /// </summary>
    public class LocationChangedEventBinding : EventBinding<City >
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationChangedEventBinding"/> class.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="action">Action.</param>
        public LocationChangedEventBinding(SettingEntries target, Action<City> action)
            : base(target, action)
        {
        }


        /// <summary>
        /// Binds the action to the target, so that the action is invoked whenever the
        /// target triggers an event, e.g. Button.Clicked += (s, e) -> action().
        /// </summary>
        protected override void DoBind()
        {
            ((SettingEntries)Target).LocationChanged += OnEvent;
        }


        /// <summary>
        /// Unbinds the action.
        /// </summary>
        protected override void DoUnbind()
        {
            ((SettingEntries)Target).LocationChanged -= OnEvent;
        }
    }
}
