using System;

namespace AlnoNo.Components.Settings
{
    /// <summary>
    /// An entry of a settings page.
    /// </summary>
    public interface ISettingData
    {
        event ValueChangedEventHandler ValueChanged;

        SettingId Id { get; set; }

        ChangeType ChangeType { get; }

        SelectType SelectType { get; }

        string Name { get; }

        /// <summary>
        /// Text, enabled and checked are functions, so every call reads the current state rather
        /// than a stored copy.
        /// </summary>
        Func<string> AsText { get; }

        Func<bool> IsEnabled { get; }

        Func<bool> IsChecked { get; }

        /// <summary>
        /// Entries set this when their own value changes.
        /// </summary>
        bool HasValueChanged { get; }
    }

    /// <summary>
    /// An entry of a settings page holding a value.
    /// </summary>
    public interface ISettingData<T> : ISettingData
    {
        T Value { get; set; }
    }

    public delegate void ValueChangedEventHandler(ISettingData sender);
}
