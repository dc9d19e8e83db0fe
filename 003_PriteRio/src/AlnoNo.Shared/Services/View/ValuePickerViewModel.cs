using System;
using System.Collections;
using System.Collections.Generic;

namespace AlnoNo.Services.View
{
    /// <summary>
    /// One column of a value picker: a header, the current value and the choices.
    /// </summary>
    public class PickableValue
    {
        
        /// <summary>
        /// The picker header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// The current value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The available values.
        /// </summary>
        public IList Values { get; set; }

        /// <summary>
        /// The available values formatter.
        /// </summary>
        public Func<object, string> Formatter { get; set; }
    }

    /// <summary>
    /// The columns keep the order they were added in. Add together with IEnumerable allows
    /// collection initializer syntax.
    /// </summary>
    public class ValuePickerViewModel : IEnumerable<PickableValue>
    {
        private readonly List<PickableValue> _pickableValues;

        public ValuePickerViewModel()
        {
            _pickableValues = new List<PickableValue>();
        }

        /// <summary>
        /// The picker title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The expert mode message.
        /// </summary>
        public string ExpertModeMessage { get; set; }

        /// <summary>
        /// The callback to apply all values.
        /// </summary>
        public Action<IReadOnlyList<object>> ApplyValues { get; set; }

        /// <summary>
        /// The callback to adjust values before validation.
        /// </summary>
        public Func<IReadOnlyList<object>, IReadOnlyList<object>> AdjustValues { get; set; }

        /// <summary>
        /// Add values.
        /// </summary>
        /// <param name="pickableValue">The pickable value.</param>
        public void Add(PickableValue pickableValue)
        {
            _pickableValues.Add(pickableValue);
        }

        /// <summary>
        /// Add values.
        /// </summary>
        /// <param name="header">The value header.</param>
        /// <param name="value">The current value.</param>
        /// <param name="values">The available values.</param>
        /// <param name="formatter">The available values formatter.</param>
        /// <typeparam name="T">The type which values must have.</typeparam>
        public void Add<T>(string header, List<T> values, T value, Func<T, string> formatter = null)
        {
            // The formatter is wrapped to take objects. Without one it returns null for every
            // value. A value that is not a T makes the cast throw.
            Add(new PickableValue
            {
                Header = header,
                Value = value,
                Values = values,
                Formatter = v => formatter?.Invoke((T) v)
            });
        }

        /// <summary>
        /// Enumerates the columns in the order they were added.
        /// </summary>
        public IEnumerator<PickableValue> GetEnumerator() => _pickableValues.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
