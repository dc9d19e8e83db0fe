/*
 * Draws a divider drawable between the items of a RecyclerView that uses a LinearLayoutManager.
 * GetItemOffsets reads the layout manager's orientation into a field. It then reserves the
 * divider's intrinsic width to the left of each item (horizontal) or its intrinsic height above it
 * (vertical). OnDraw paints the divider into that gap right after each child, using the
 * orientation last recorded. The cast in GetItemOffsets throws for any other layout manager type.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public class CustomDividerItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly Drawable _divider;
        /// <summary>
        /// Written in GetItemOffsets and read only in OnDraw, so drawing follows the orientation
        /// seen during the last offset pass; before any pass it holds the int default.
        /// </summary>
        private int _orientation;

        /// <summary>
        /// Loads the divider from the horizontal_divider drawable resource through ContextCompat.
        /// </summary>
        public CustomDividerItemDecoration(Context context) : this(ContextCompat.GetDrawable(context, Resource.Drawable.horizontal_divider))
        {
        }

        public CustomDividerItemDecoration(Drawable divider)
        {
            _divider = divider;
        }

        /// <summary>
        /// When false, no divider is drawn after the last child view currently attached to the
        /// RecyclerView.
        /// </summary>
        public bool IncludeLastItem { get; set; }

        public int DividerHeight => _divider.IntrinsicHeight;

        public int DividerWidth => _divider.IntrinsicWidth;

        public override void OnDraw(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDraw(c, parent, state);

            if (_orientation == LinearLayoutManager.Horizontal)
            {
                DrawHorizontalDividers(c, parent);
            }
            else if (_orientation == LinearLayoutManager.Vertical)
            {
                DrawVerticalDividers(c, parent);
            }
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            _orientation = ((LinearLayoutManager) parent.GetLayoutManager()).Orientation;

            if (_orientation == LinearLayoutManager.Horizontal)
            {
                outRect.Left = _divider.IntrinsicWidth;
            }
            else if (_orientation == LinearLayoutManager.Vertical)
            {
                outRect.Top = _divider.IntrinsicHeight;
            }
        }

        private void DrawHorizontalDividers(Canvas canvas, RecyclerView parent)
        {
            int dividerTop = parent.PaddingTop;
            int dividerBottom = parent.Height - parent.PaddingBottom;

            int childCount = parent.ChildCount;

            if (!IncludeLastItem)
            {
                childCount--; // skip drawing for last child
            }

            for (int i = 0; i < childCount; i++)
            {
                var child = parent.GetChildAt(i);
                var parameters = (RecyclerView.LayoutParams)child.LayoutParameters;

                // The divider starts past the child's right margin, inside the gap that the next
                // item's left offset reserved; e.g. Right 300, RightMargin 8 and width 2 give
                // bounds 308 to 310, spanning the padded height.
                int dividerLeft = child.Right + parameters.RightMargin;
                int dividerRight = dividerLeft + _divider.IntrinsicWidth;

                _divider.SetBounds(dividerLeft, dividerTop, dividerRight, dividerBottom);
                _divider.Draw(canvas);
            }
        }

        private void DrawVerticalDividers(Canvas canvas, RecyclerView parent)
        {
            int dividerLeft = parent.PaddingLeft;
            int dividerRight = parent.Width - parent.PaddingRight;

            int childCount = parent.ChildCount;

            if (!IncludeLastItem)
            {
                childCount--; // skip drawing for last child
            }

            for (int i = 0; i < childCount; i++)
            {
                var child = parent.GetChildAt(i);
                var parameters = (RecyclerView.LayoutParams)child.LayoutParameters;

                // Same placement turned vertical: the divider sits below the child's bottom
                // margin, in the gap reserved by the next item's top offset.
                int dividerTop = child.Bottom + parameters.BottomMargin;
                int dividerBottom = dividerTop + _divider.IntrinsicHeight;

                _divider.SetBounds(dividerLeft, dividerTop, dividerRight, dividerBottom);
                _divider.Draw(canvas);
            }
        }
    }
}
