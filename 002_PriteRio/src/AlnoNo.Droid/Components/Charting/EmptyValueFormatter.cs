/*
 * Chart value formatter that hides value labels.
 */
using System;
using Android.Graphics;
using MikePhil.Charting.Data;
using MikePhil.Charting.Formatter;
using MikePhil.Charting.Util;

namespace AlnoNo.Droid.Components.Charting
{
    /// <summary>
    /// Returns an empty string for every value, so data points draw no label text.
    /// </summary>
    public class EmptyValueFormatter : Java.Lang.Object, IValueFormatter
    {
        //
        //IValueFormatter Members
        //

        public string GetFormattedValue(float value, Entry entry, int dataSetIndex, ViewPortHandler viewPortHandler) => string.Empty;
    }
}
