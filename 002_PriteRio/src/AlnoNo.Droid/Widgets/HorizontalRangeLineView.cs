using Android.Content;
using Android.Util;
using AlnoNo.Core.Components;

namespace AlnoNo.Droid.Widgets
{
    /// <summary>
    /// One line of ranges (the on times of a program over a week or a year).
    /// </summary>
    public class HorizontalRangeLineView : HorizontalRangeViewBase
    {
        public HorizontalRangeLineView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RangeCollection RangeCollection { get; set; }
    }
}
