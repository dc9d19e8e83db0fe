/*
 * Contract notified when a view holder starts dragging and when it is dropped.
 */
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public interface IDragDropListener<TViewHolder> where TViewHolder : RecyclerView.ViewHolder
    {
        void OnStartDrag(TViewHolder viewHolder);
        void OnDropped();
    }
}
