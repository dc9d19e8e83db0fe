/*
 * Contract returning a boolean for a given RecyclerView view holder.
 */
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public interface ISlidingValueProvider
    {
        bool GetSlidingValue(RecyclerView.ViewHolder viewHolder);
    }
}
