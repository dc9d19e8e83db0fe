/*
 * A FrameLayout that inflates a fixed row of four picker slots and turns them into up to four
 * NumberPicker columns driven by a GenericDataHolder. Each Add shows the next slot, splits the
 * layout's weight sum equally among the visible slots, and sets that slot's range and formatter.
 * Wheel changes pass through OnPickerValueChanged into OnValueChanged, which records the row in
 * the holder and lets an optional IGenericValueChecker rewrite the selections. The chosen values
 * are copied into Values when the view leaves the window.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using AView = Android.Views.View;
using AViewStates = Android.Views.ViewStates;

namespace AlnoNo.Droid.Widgets
{
    public class GenericPicker : FrameLayout
    {
        /// <summary>
        /// The three lists run in parallel and are indexed by column; Init fills them once, in
        /// ViewIdHolders order.
        /// </summary>
        protected readonly List<AView> FrameViews = new List<AView>();
        protected readonly List<TextView> HeaderViews = new List<TextView>();
        protected readonly List<NumberPicker> PickerViews = new List<NumberPicker>();
        private float _weightSum;
        private IGenericValueChecker _valueChecker;
        protected GenericDataHolder _dataHolder;


        public GenericPicker(Context context)
            : this(context, null)
        {
        }

        public GenericPicker(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public GenericPicker(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public GenericPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            _dataHolder = new GenericDataHolder();
            Init(context);
        }

        /// <summary>
        /// This constructor neither creates the data holder nor runs Init, so the view lists stay
        /// empty and _dataHolder stays null.
        /// </summary>
        protected GenericPicker(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes the wheel handlers before the base disposes the view.
            Release();
            base.Dispose(disposing);
        }

        /// <summary>
        /// There are four id triples, so at most four columns exist; a fifth Add indexes past the
        /// end of FrameViews and throws.
        /// </summary>
        private static readonly ViewIdHolder[] ViewIdHolders = new ViewIdHolder[]
        {
            new ViewIdHolder(Resource.Id.framePicker1, Resource.Id.textViewHeader1, Resource.Id.numberPicker1),
            new ViewIdHolder(Resource.Id.framePicker2, Resource.Id.textViewHeader2, Resource.Id.numberPicker2),
            new ViewIdHolder(Resource.Id.framePicker3, Resource.Id.textViewHeader3, Resource.Id.numberPicker3),
            new ViewIdHolder(Resource.Id.framePicker4, Resource.Id.textViewHeader4, Resource.Id.numberPicker4),
        };

        private struct ViewIdHolder
        {
            public int FrameId;
            public int HeaderId;
            public int PickerId;

            public ViewIdHolder(int frameid, int headerId, int pickerId)
            {
                FrameId = frameid;
                HeaderId = headerId;
                PickerId = pickerId;
            }
        }

        public void SetValueChecker(IGenericValueChecker valueChecker)
        {
            _valueChecker = valueChecker;
        }

        public void ApplyDataHolder(GenericDataHolder dataHolder)
        {
            foreach (var data in dataHolder)
            {
                // Each column's values are copied into a List<object>, so Add<object> runs with
                // the holder's value and object formatter unchanged.
                Add(data.Text, data.Values.Cast<object>().ToList(), data.Value, data.Formatter);
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // Removing before adding keeps exactly one subscription per picker, since Init already
            // subscribed and the view can be attached more than once.
            Release();
            foreach (var picker in PickerViews)
            {
                picker.ValueChanged += OnPickerValueChanged;
            }
        }

        protected override void OnDetachedFromWindow()
        {
            // The snapshot is taken before unsubscribing; Values stays null until the first
            // detach.
            Values = _dataHolder.SelectedValues.ToList();
            Release();
            base.OnDetachedFromWindow();
        }

        private void Init(Context context)
        {
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            inflater.Inflate(Resource.Layout.layout_number_picker, this, true);
            var viewGroup = FindViewById<LinearLayout>(Resource.Id.numberPickerBox);

            _weightSum = viewGroup.WeightSum;

            foreach (var value in ViewIdHolders)
            {
                var container = FindViewById<AView>(value.FrameId);
                // Slots start hidden with zero weight, so only columns added later take up space.
                container.Visibility = AViewStates.Gone;
                var layoutParams = (LinearLayout.LayoutParams)container.LayoutParameters;
                layoutParams.Weight = 0;
                container.LayoutParameters = layoutParams;
                FrameViews.Add(container);

                var header = FindViewById<TextView>(value.HeaderId);
                HeaderViews.Add(header);

                var picker = FindViewById<NumberPicker>(value.PickerId);
                picker.ValueChanged += OnPickerValueChanged;
                picker.FixDividerColor();
                PickerViews.Add(picker);
            }
        }

        private void Release()
        {
            foreach (var picker in PickerViews)
            {
                picker.ValueChanged -= OnPickerValueChanged;
            }
        }

        protected virtual void OnValueChanged(int column, int row)
        {
            _dataHolder.SelectValue(column, row);
            if (_valueChecker != null)
            {
                // The checker receives every column's current choice. A non-null result supplies
                // one value per column, starting at column 0, and each value is mapped back to its
                // row index and pushed into both the holder and the wheel.
                var checkValues = _valueChecker.CheckValues(_dataHolder.SelectedValues.ToList());
                if (checkValues != null)
                {
                    for (var i = 0; i < checkValues.Count; i++)
                    {
                        var index = _dataHolder.GetValue(i).Values.IndexOf(checkValues[i]);
                        _dataHolder.SelectValue(i, index);
                        PickerViews[i].Value = index;
                    }
                }
            }
        }

        private void OnPickerValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            // IndexOf on the parallel list turns the sending picker into its column number.
            var column = PickerViews.IndexOf(e.Picker);
            OnValueChanged(column, e.NewVal);
        }

        public void Add<T>(string text, List<T> list, T value, Func<T, string> formatter = null)
        {
            _dataHolder.Add(text, list, value, formatter);

            // Example: with a weight sum of 3 and a third column added, each of the three visible
            // slots gets weight 1.
            var newWeight = _weightSum / _dataHolder.Count;

            var count = _dataHolder.Count;
            for (var i = 0; i < count; i++)
            {
                var container = FrameViews[i];
                var layoutParams = (LinearLayout.LayoutParams)container.LayoutParameters;
                layoutParams.Weight = newWeight;
                container.LayoutParameters = layoutParams;

                // Only the newly added column is configured here; earlier columns just receive the
                // new weight.
                if (i == count - 1)
                {
                    container.Visibility = AViewStates.Visible;
                    var startIndex = list.IndexOf(value);
                    // A starting value that is not in the list falls back to the first row.
                    if (startIndex < 0)
                    {
                        startIndex = 0;
                    }

                    var picker = PickerViews[count - 1];
                    picker.MinValue = 0;
                    // Rows run from 0 to list.Count - 1, so twelve values give rows 0 to 11.
                    picker.MaxValue = list.Count - 1;
                    picker.Value = startIndex;
                    picker.SetFormatter(new GenericFormatter(() => _dataHolder, i));
                    picker.FixVisibilityBug();

                    var header = HeaderViews[count - 1];
                    header.Text = text;
                }
            }
        }

        /// <summary>
        /// Re-syncs one wheel's maximum to its column's current value count, for use after that
        /// column's Values list changes size.
        /// </summary>
        protected void OnPickerRangeUpdate(int index)
        {
            var picker = PickerViews[index];
            var genericData = _dataHolder.GetValue(index);
            picker.MinValue = 0;
            picker.MaxValue = genericData.Values.Count - 1;
        }

        private class GenericFormatter
            : Java.Lang.Object, NumberPicker.IFormatter
        {
            /// <summary>
            /// A retriever is kept rather than the holder itself, so each Format call reads the
            /// holder as it is at that moment.
            /// </summary>
            private readonly Func<GenericDataHolder> _retriever;
            private readonly int _column;

            public GenericFormatter(Func<GenericDataHolder> retriever, int column)
            {
                _retriever = retriever;
                _column = column;
            }

            public string Format(int row)
            {
                return _retriever().FormatValue(_column, row);
            }
        }

        public IReadOnlyList<object> Values { get; private set; }
    }
}
