/*
 * Listener contract receiving a checkable view and its new checked state.
 */
using Android.Views;
using Android.Widget;

namespace AlnoNo.Droid.Widgets.Toggle
{
    public interface IOnCheckedChangeListener
    {
        void OnCheckedChanged<TView>(TView view, bool isChecked) where TView : View, ICheckable;
    }
}
