/*
 * A fixed, non-selectable placeholder entry showing a text and a subtext in a settings list. Its
 * value never changes and ValueChanged is never raised, hence the suppressed warning; IsEnabled
 * returns false, so IsChangeable reports it as not changeable.
 */
using System;

namespace AlnoNo.Components.Settings
{
    public class SettingEmpty : ISettingData
    {
        #pragma warning disable CS0067
        public event ValueChangedEventHandler? ValueChanged;
        #pragma warning restore CS0067
        public SettingEmpty(string text, string subText)
        {
            Text = text;
            SubText = subText;
        }
        /// <summary>
        /// Assignments are ignored; the id stays Empty.
        /// </summary>
        public SettingId Id { get => SettingId.Empty; set { } }
        public bool HasValueChanged => false;
        public ChangeType ChangeType => ChangeType.Normal;
        public SelectType SelectType => SelectType.None;
        public string? Text { get; private set; }
        public string? SubText { get; private set; }
        public string? Name => Text;
        public Func<string>? AsText => () => Name;
        public Func<bool>? IsEnabled => () => false;
        public Func<bool>? IsChecked => () => false;
        /// <summary>
        /// Returns SubText, while AsText yields Text through Name.
        /// </summary>
        public override string? ToString()
        {
            return SubText;
        }
    }
}
