/*
 * Extension methods that adjust how a stock NumberPicker is drawn: one hides the picker's first
 * child view, and the others tint its selection divider, by default with the app's colorAccent.
 */
using System;

using Java.Lang.Reflect;
using Java.Lang;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AViewStates = Android.Views.ViewStates;
using AColor = Android.Graphics.Color;
using ANumberPicker = Android.Widget.NumberPicker;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace AlnoNo.Droid.Widgets
{
    public static class NumberPickerExtensions
    {
        public static void FixVisibilityBug(this ANumberPicker numberPicker)
        {
            var firstChild = numberPicker.GetChildAt(0);
            if (firstChild != null)
                firstChild.Visibility = AViewStates.Invisible;
        }

        public static void FixDividerColor(this ANumberPicker numberPicker)
        {
            var color = new AColor(ContextCompat.GetColor(numberPicker.Context, Resource.Color.colorAccent));
            SetDividerColor(numberPicker, color);
        }

        public static void SetDividerColor(this ANumberPicker numberPicker, AColor color)
        {
            try
            {
                // Reads the private mSelectionDivider field through Java reflection and tints that
                // drawable with a SrcAtop color filter. Any exception, such as the field being
                // absent, is swallowed, and the divider then keeps its look.
                var selectionDividerField = Class.FromType(typeof(ANumberPicker)).GetDeclaredField("mSelectionDivider");
                selectionDividerField.Accessible = true;
                var drawable = (Drawable)selectionDividerField.Get(numberPicker);
                drawable.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                drawable.InvalidateSelf();
                // PostInvalidate schedules a redraw so the tinted divider shows.
                numberPicker.PostInvalidate();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
