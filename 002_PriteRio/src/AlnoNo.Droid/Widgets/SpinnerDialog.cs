/*
 * A dialog that collects picker columns through its Add overloads, hands them to a GenericPicker
 * when its view is created, and reports the picked values through the action given to Show. It
 * registers itself as the picker's value checker and forwards each check to the checker set
 * through SetValueChecker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using AView = Android.Views.View;
using AlnoNo.Droid.Bindings;
using AlnoNo.ViewModels;

namespace AlnoNo.Droid.Widgets
{
    public class SpinnerDialog : CustomDialog, IGenericValueChecker
    {
        private readonly GenericDataHolder _dataHolder;
        private GenericPicker _genericPicker;
        private IGenericValueChecker _valueChecker;

        public SpinnerDialog(Context context)
            : base(context)
        {
            _dataHolder = new GenericDataHolder();
        }

        public void Add<T>(int textId, List<T> list, T value, Func<T, string> formatter = null)
        {
            // The header text is resolved from a resource id through GetFormat before it is
            // stored.
            var text = Context.GetFormat(textId);
            _dataHolder.Add(text, list, value, formatter);
        }

        public void Add<T>(string text, List<T> list, T value, Func<T, string> formatter = null)
        {
            _dataHolder.Add(text, list, value, formatter);
        }

        public void Add(string text, IList list, object value, Func<object, string> formatter = null)
        {
            _dataHolder.Add(text, list, value, formatter);
        }

        protected override AView CreateView(BindingManager bindingManager)
        {
            var rootView = Inflater.Inflate(Resource.Layout.dialog_picker_three, null);
            var spinnerContent = rootView.FindViewById<GenericPicker>(Resource.Id.time_picker_three);
            // Columns are copied into the picker only here, so Add calls made afterwards do not
            // reach it.
            spinnerContent.ApplyDataHolder(_dataHolder);
            spinnerContent.SetValueChecker(this);
            _genericPicker = spinnerContent;
            return rootView;
        }

        public void SetValueChecker(IGenericValueChecker valueChecker)
        {
            _valueChecker = valueChecker;
        }

        public void Show(Action<IReadOnlyList<object>> action)
        {
            PositiveButtonCommand = new Command(() =>
            {
                // Passes the picker's Values, which GenericPicker fills when it detaches from the
                // window.
                action?.Invoke(_genericPicker.Values);
            });
            Show();
        }

        IReadOnlyList<object> IGenericValueChecker.CheckValues(IReadOnlyList<object> values)
        {
            // With no outer checker this returns null, which leaves the picker's selections
            // unchanged.
            return _valueChecker?.CheckValues(values);
        }
    }
}
