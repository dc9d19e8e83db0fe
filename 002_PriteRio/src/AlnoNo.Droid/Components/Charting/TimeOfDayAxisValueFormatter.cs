/*
 * Chart axis formatter that treats the axis value as a second of the day. It delegates to
 * TimeOfDayValueFormatter, passing the chart's current X scale and a culture. The inSeconds flag
 * is handed to that formatter when it is created.
 */
using Android.Graphics;
using AlnoNo.Core.Components.Charting;
using MikePhil.Charting.Charts;
using MikePhil.Charting.Components;
using MikePhil.Charting.Formatter;
using System;
using System.Globalization;

namespace AlnoNo.Droid.Components.Charting
{
    /// <summary>
    /// グラフの y 軸に <see cref="int"/> の値として渡される、日付時間における
    /// 時刻を表す値を時刻（例：12:34 や 12:34:56）形式の文字列に変換するクラスです。
    /// </summary>
    public class TimeOfDayAxisValueFormatter : Java.Lang.Object, IAxisValueFormatter
    {
        //
        //Constructor
        //

        public TimeOfDayAxisValueFormatter(BarLineChartBase chart, bool inSeconds, CultureInfo cultureInfo = null)
        {
            _chart = chart;
            _formatter = new TimeOfDayValueFormatter(inSeconds);
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
        }

        //
        //Fields
        //
        private readonly BarLineChartBase _chart;
        private readonly TimeOfDayValueFormatter _formatter;
        private readonly CultureInfo _cultureInfo;

        //
        //IAxisValueFormatter Members
        //

        public string GetFormattedValue(float value, AxisBase axis)
        {
            // The fraction is dropped toward zero, so 45296.7 becomes second 45296.
            int secondOfDay = (int)value;
            return _formatter.Format(secondOfDay, _chart.ScaleX, _cultureInfo);
        }
    }
}
