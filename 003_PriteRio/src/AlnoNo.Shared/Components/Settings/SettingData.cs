/*
 * Holds one setting value with change notification: assigning Value raises ValueChanged only when
 * the new value differs, while SetValue without notify stores silently. HasValueChanged records
 * that a value was set, and AsText, IsEnabled and IsChecked are optional callbacks used for
 * display and by IsChangeable.
 */
using System;

namespace AlnoNo.Components.Settings
{
    public class SettingData<T> : ISettingData<T>
    {
        private T? _value;
        
        public event ValueChangedEventHandler? ValueChanged;

        /// <summary>
        /// Value goes through its setter, so HasValueChanged turns true here only when the value
        /// differs from default: 0 for an int leaves it false, 5 sets it.
        /// </summary>
        public SettingData(SettingId id = SettingId.Any, T value = default, ChangeType changeType = ChangeType.Normal)
        {
            Id = id;
            ChangeType = changeType;
            Value = value;
        }
        
        public SettingId Id { get; set; }
        public ChangeType ChangeType { get; }
        public SelectType SelectType { get; set; }
        public string? Name { get; set; }
        public T? Value
        {
            get => _value;
            set => SetValue(value, true);
        }


        /// <summary>
        /// Without notify the value is stored and flagged as changed even when equal, and no event
        /// is raised.
        /// </summary>
        public void SetValue(T? value, bool notify = false)
        {
            if (notify)
            {
                if (!Equals(value, _value))
                {
                    _value = value;
                    HasValueChanged = true;
                    ValueChanged?.Invoke(this);
                }
            }
            else
            {
                _value = value;
                HasValueChanged = true;
            }
        }

        public void ValueRefresh()
        {
            ValueChanged?.Invoke(this);
        }


        /// <summary>
        /// A null instance converts to default(T).
        /// </summary>
        public static implicit operator T? (SettingData<T> data)
        {
            return data == null ? default : data.Value;
        }

        public Func<string>? AsText { get; set; }

        public Func<bool>? IsEnabled { get; set; }

        public Func<bool>? IsChecked { get; set; }

        public bool HasValueChanged { get; set; }

        /// <summary>
        /// Prefers the AsText callback, then the value's own text, else null.
        /// </summary>
        public override string? ToString()
        {
            return AsText?.Invoke() ?? Value?.ToString();
        }
    }

    public static class SettingDataExtensions
    {
        /// <summary>
        /// The asText callback is wrapped so it receives the created instance; Name stays null when
        /// no getName is given.
        /// </summary>
        public static SettingData<T> AsData<T>(this T value, SettingId id, SelectType selectType, ChangeType changeType = ChangeType.Normal, Func<SettingData<T>, string>? asText = null, Func<SettingId,string>? getName = null)
        {
            var data = new SettingData<T>(id, value, changeType);
            if (asText != null)
                data.AsText = () => asText(data);
            data.Name = getName?.Invoke(id);
            data.SelectType = selectType;
            return data;
        }

        /// <summary>
        /// Changeable when IsEnabled is missing or returns true, and the change type is Normal or
        /// expert mode is on; any other change type needs expert mode.
        /// </summary>
        public static bool IsChangeable(this ISettingData settingData, bool isExpertMode)
        {
            return (settingData.IsEnabled == null || settingData.IsEnabled()) && (settingData.ChangeType == ChangeType.Normal || isExpertMode);
        }
    }
}
