/*
 * Ties a setting's ValueChanged event to an action through the EventBinding base class. DoBind
 * subscribes to the event, DoUnbind unsubscribes, and every change is passed on through OnEvent.
 */
using System;
using AlnoNo.Bindings;
using AlnoNo.Components.Settings;

namespace AlnoNo.Droid.Bindings
{
    /// <summary>
    /// Invokes the action with the setting whenever the value of the setting changes.
    /// </summary>
    public class SettingValueChangedEventBinding : EventBinding<ISettingData>
    {
        public SettingValueChangedEventBinding(ISettingData target, Action<ISettingData> action)
            : base(target, action)
        {
        }

        protected override void DoBind()
        {
            ((ISettingData)Target).ValueChanged += OnValueChanged;
        }

        protected override void DoUnbind()
        {
            ((ISettingData)Target).ValueChanged -= OnValueChanged;
        }

        private void OnValueChanged(ISettingData sender)
        {
            // The setting is passed as both sender and event argument, so the action receives the
            // setting whose value changed.
            OnEvent(sender, sender);
        }
    }
}
