/*
 * Draws the header of the topmost visible item over the RecyclerView so it stays pinned, and
 * pushes it up when the next header reaches it. OnDrawOver asks the adapter for the header
 * position and view, then measures the header and lays it out at the list width. It finds the
 * child touching the header's bottom edge; if that child is a header, the pinned one is drawn
 * shifted up. Once also added as an item touch listener, the same object captures touches in the
 * band the header covers.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public class StickyHeaderDecoration : RecyclerView.ItemDecoration, RecyclerView.IOnItemTouchListener
    {
        private readonly IStickyHeaderAdapter _stickyHeaderAdapter;
        private readonly int _extraHeight;
        /// <summary>
        /// Set by FixLayoutSize during drawing; zero before the first header is drawn.
        /// </summary>
        private float _stickyHeaderHeight;

        public StickyHeaderDecoration(IStickyHeaderAdapter stickyHeaderAdapter, int extraHeight)
        {
            _stickyHeaderAdapter = stickyHeaderAdapter;
            _extraHeight = extraHeight;
        }

        public override void OnDrawOver(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDrawOver(c, parent, state);

            var firstChild = parent.GetChildAt(0);
            if (firstChild == null) return;
            var topChildPosition = parent.GetChildAdapterPosition(firstChild);

            if (topChildPosition < 0) return;

            var currentHeader = this.GetHeaderViewForItem(topChildPosition, parent);
            if (currentHeader == null) return;

            FixLayoutSize(parent, currentHeader);

            // The header was laid out at the top, so its bottom equals its measured height.
            int contactPoint = currentHeader.Bottom;
            var childInContact = GetChildInContact(parent, contactPoint);
            if (childInContact == null) return;

            if (_stickyHeaderAdapter.IsHeader(parent.GetChildAdapterPosition(childInContact)))
            {
                MoveHeader(c, currentHeader, childInContact);
                return;
            }
            DrawHeader(c, currentHeader);
        }

        private View GetHeaderViewForItem(int itemPosition, RecyclerView parent)
        {
            var headerPosition = _stickyHeaderAdapter.GetHeaderPositionForItem(itemPosition);
            if (headerPosition < 0) return null;

            return _stickyHeaderAdapter.GetHeaderView(headerPosition);
        }

        private void DrawHeader(Canvas c, View header)
        {
            c.Save();
            c.Translate(0, 0);
            header.Draw(c);
            c.Restore();
        }

        private void MoveHeader(Canvas c, View currentHeader, View nextHeader)
        {
            c.Save();
            // Shifts the header so its bottom meets the next header's top, e.g. height 48 and next
            // top 30 translate it up by 18.
            c.Translate(0, nextHeader.Top - currentHeader.Height);
            currentHeader.Draw(c);
            c.Restore();
        }

        private View GetChildInContact(RecyclerView parent, int contactPoint)
        {
            for (var i = 0; i < parent.ChildCount; i++)
            {
                var child = parent.GetChildAt(i);
                // A child matches when it spans the contact point, with _extraHeight extending its
                // bottom edge, so a child ending up to that many pixels above the point still
                // counts.
                if (child.Bottom + _extraHeight > contactPoint && child.Top <= contactPoint)
                {
                    return child;
                }
            }
            return null;
        }

        private void FixLayoutSize(ViewGroup parent, View view)
        {
            // Width is exact to the list and height unspecified, so the header's layout params
            // decide its height within the padded space.
            int widthSpec = View.MeasureSpec.MakeMeasureSpec(parent.Width, MeasureSpecMode.Exactly);
            int heightSpec = View.MeasureSpec.MakeMeasureSpec(parent.Height, MeasureSpecMode.Unspecified);

            int childWidthSpec = ViewGroup.GetChildMeasureSpec(widthSpec,
                    parent.PaddingLeft + parent.PaddingRight, view.LayoutParameters.Width);
            int childHeightSpec = ViewGroup.GetChildMeasureSpec(heightSpec,
                    parent.PaddingTop + parent.PaddingBottom, view.LayoutParameters.Height);

            view.Measure(childWidthSpec, childHeightSpec);
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);

            _stickyHeaderHeight = view.MeasuredHeight;
        }

        bool RecyclerView.IOnItemTouchListener.OnInterceptTouchEvent(RecyclerView recyclerView, MotionEvent me)
        {
            // Intercepted gestures go to the empty OnTouchEvent, so items under the pinned header
            // don't receive them.
            return me.GetY() <= _stickyHeaderHeight;
        }

        void RecyclerView.IOnItemTouchListener.OnRequestDisallowInterceptTouchEvent(bool disallow)
        {

        }

        void RecyclerView.IOnItemTouchListener.OnTouchEvent(RecyclerView recyclerView, MotionEvent me)
        {

        }
    }
}
