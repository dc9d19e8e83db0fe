/*
 * Reports that an item can slide only when its view holder is selectable and says it is
 * selectable.
 */
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public class SelectableSlidingValueProvider : ISlidingValueProvider
    {
        //
        //ISlidingValueProvider Members
        //

        public bool GetSlidingValue(RecyclerView.ViewHolder viewHolder) => 
            viewHolder is ISelectableItemViewHolder holder && holder.IsSelectable;
    }
}
