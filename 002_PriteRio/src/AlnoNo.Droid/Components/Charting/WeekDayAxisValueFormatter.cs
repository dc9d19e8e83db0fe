/*
 * Chart X-axis formatter that maps positions counted backward from 7 to localized weekday names,
 * which are read from string resources through the stored context.
 */
using AlnoNo.Core.Components.Charting;
using MikePhil.Charting.Components;
using MikePhil.Charting.Formatter;

namespace AlnoNo.Droid.Components.Charting
{
    /// <summary>
    /// グラフの X 軸に <see cref="int"/> の値として渡される、
    /// <see cref="DayOfWeekFlags"/> の値を曜日（日～月）形式の文字列に変換するクラスです。
    /// </summary>
    public class WeekDayAxisValueFormatter : Java.Lang.Object, IAxisValueFormatter
    {
        //
        //Fields
        //
        private static readonly int[] DayLabelTextResIds
            = new int[] { Resource.String.day_sunday, Resource.String.day_monday, Resource.String.day_tuesday, Resource.String.day_wednesday, Resource.String.day_thursday, Resource.String.day_friday, Resource.String.day_saturday };

        /// <summary>
        /// Supplies the resources that the weekday strings are read from.
        /// </summary>
        private readonly Android.Content.Context _context;

        //
        //Constructor
        //

        public WeekDayAxisValueFormatter(Android.Content.Context context)
        {
            _context = context;
        }

        //
        //IAxisValueFormatter Members
        //

        public string GetFormattedValue(float value, AxisBase axis)
        {
            // Value 7 maps to index 0 (Sunday) and value 1 maps to index 6 (Saturday). Only values
            // 1 through 7 map to an entry of the table.
            int day = 7 - (int)value;
            return _context.GetFormat(DayLabelTextResIds[day]);
        }
    }
}
