/*
 * Stores picker columns as GenericData entries, each holding a header text, its list of candidate
 * values, the currently chosen value and an optional formatter. Callers add columns in order,
 * select by column and row index, and read per-row display strings through FormatValue and the
 * current choices through SelectedValues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AlnoNo.Droid.Widgets
{
    public class GenericData
    {
        public GenericData(string text, object value, IList values, Func<object, string> formatter)
        {
            Formatter = formatter;
            Text = text;
            Value = value;
            Values = values;
        }

        public Func<object, string> Formatter { get; }

        public string Text { get; }

        public object Value { get; set; }

        public IList Values { get; }
    }

    public class GenericDataHolder : IEnumerable<GenericData>
    {
        private readonly List<GenericData> _dataList;

        public GenericDataHolder()
        {
            _dataList = new List<GenericData>();
        }

        public int Count => _dataList.Count;

        public void Add<T>(string text, List<T> list, T value, Func<T, string> formatter = null)
        {
            // The wrapper casts back to T before calling formatter; with no formatter it returns
            // null, which lets FormatValue fall back to ToString.
            _dataList.Add(new GenericData(text, value, list, x => formatter?.Invoke((T)x)));
        }

        public void Add(string text, IList list, object value, Func<object, string> formatter = null)
        {
            _dataList.Add(new GenericData(text, value, list, formatter));
        }

        public void Clear()
        {
            _dataList.Clear();
        }

        public GenericData GetValue(int index)
        {
            return _dataList[index];
        }

        public void SelectValue(int index, int valueIndex)
        {
            var data = _dataList[index];
            data.Value = data.Values[valueIndex];
        }

        public string FormatValue(int index, int valueIndex)
        {
            // Only upper bounds are checked: a column or row past the end yields null instead of
            // throwing, so row 5 of a three-value column gives null.
            if (index >= _dataList.Count)
                return null;
            var genericData = _dataList[index];
            if (valueIndex >= genericData.Values.Count)
                return null;
            var value = genericData.Values[valueIndex];
            return genericData.Formatter?.Invoke(value) ??
                   value?.ToString();
        }

        public IEnumerator<GenericData> GetEnumerator()
        {
            return _dataList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Builds a fresh list on each read, with one chosen value per column in insertion order.
        /// </summary>
        public IReadOnlyList<object> SelectedValues => _dataList.Select(x => x.Value).ToList();
    }
}
