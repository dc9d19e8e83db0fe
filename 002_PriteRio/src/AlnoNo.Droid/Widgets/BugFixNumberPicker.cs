/*
 * A NumberPicker whose four constructors only forward to the base, and which overrides
 * programmatic clicks, long clicks and touch interception so that each returns false without
 * calling the base.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace AlnoNo.Droid.Widgets
{
    public class BugFixNumberPicker : NumberPicker
    {
        public BugFixNumberPicker(Context context) : base(context)
        {
        }

        public BugFixNumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BugFixNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public BugFixNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
            attrs, defStyleAttr, defStyleRes)
        {
        }

        public override bool PerformClick()
        {
            return false;
        }

        public override bool PerformLongClick()
        {
            return false;
        }

        /// <summary>
        /// Returning false means the picker never takes a gesture away from its child views, so
        /// touch events carry on down to them.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }
    }
}
