/*
 * Chart X-axis formatter that counts back from the end of the reference year. The axis value is
 * turned into a day of the year, which MonthDayValueFormatter formats using the chart's visible X
 * range and a culture.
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
    /// グラフの X 軸に <see cref="int"/> の値として渡される、
    /// <see cref="MonthDayValue.DayOfYear"/> の値を月日（例：12月31日）形式の文字列に変換するクラスです。
    /// </summary>
    public class MonthDayAxisValueFormatter : Java.Lang.Object, IAxisValueFormatter
    {
        //
        //Constructor
        //

        public MonthDayAxisValueFormatter(BarLineChartBase chart, DateTime referenceDate, CultureInfo cultureInfo = null)
        {
            _chart = chart;
            _formatter = new MonthDayValueFormatter(referenceDate);
            _cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;
            // The year length comes from the culture's calendar, so a leap year gives 366.
            _daysInReferenceYear = _cultureInfo.Calendar.GetDaysInYear(referenceDate.Year); // うるう年対応
        }

        //
        //Fields
        //
        private readonly BarLineChartBase _chart;
        private readonly MonthDayValueFormatter _formatter;
        private readonly CultureInfo _cultureInfo;
        private readonly int _daysInReferenceYear;

        //
        //IAxisValueFormatter Members
        //

        public string GetFormattedValue(float value, AxisBase axis)
        {
            // Zero and negative positions get no label.
            if (value <= 0f)
                return string.Empty;
            // With a 366-day reference year, value 1 gives day 365 and value 366 gives day 0.
            int dayOfYear = _daysInReferenceYear - (int)value;
            // The chart's current visible X range is read on every call and passed to the
            // formatter together with the culture.
            return _formatter.Format(dayOfYear, _chart.VisibleXRange, _cultureInfo);
        }
    }
}
