using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;

namespace AlnoNo.Droid.Widgets.Toggle
{
    /// <summary>
    /// ToggleButton which is not part of android.widget and is custom implemented.
    /// </summary>
    public interface IToggleButton : ICheckable, IJavaObject, IDisposable, IJavaPeerable, ICheckedChangable<bool>
    {
        /// <summary>
        /// Works alongside the CheckedChanged event, so a change can be observed in two ways.
        /// </summary>
        void AddOnCheckedChangeListener(IOnCheckedChangeListener listener);
        void RemoveOnCheckedChangeListener(IOnCheckedChangeListener listener);
    }
}
