/*
 * Adapter contract that identifies header positions, maps any item to its header's position, and
 * supplies the header view.
 */
using Android.Views;

namespace AlnoNo.Droid.Components
{
    public interface IStickyHeaderAdapter
    {
        bool IsHeader(int itemPosition);
        int GetHeaderPositionForItem(int itemPosition);
        View GetHeaderView(int headerPosition);
    }
}
