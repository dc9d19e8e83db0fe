/*
 * ItemTouchHelper callback that passes up/down drags in a RecyclerView to an IUpDownMovableAware
 * owner. Each move, the end of an interaction and a swipe are forwarded with adapter positions.
 * The view holder is told when dragging starts and ends.
 */
using Android.Graphics;
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public class UpDownMoveItemCallback : ItemTouchHelper.Callback
    {
        private readonly IUpDownMovableAware _upDownMovableAware;

        public UpDownMoveItemCallback(IUpDownMovableAware upDownMovableAware)
        {
            _upDownMovableAware = upDownMovableAware;
        }

        //
        //Properties
        //

        public override bool IsLongPressDragEnabled => false;

        /// <summary>
        /// Swipe gestures are turned off even though GetMovementFlags declares start and end swipe
        /// directions.
        /// </summary>
        public override bool IsItemViewSwipeEnabled => false;

        //
        //Methods
        //

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // ClearView runs when an interaction ends. The holder's OnFinished comes before the
            // owner confirms the move.
            base.ClearView(recyclerView, viewHolder);
            if (viewHolder is IUpDownMovableItemViewHolder holder)
            {
                holder.OnFinished();
            }
            _upDownMovableAware.OnItemMoveConfirmed();
        }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // Drags go only up or down. Swipes toward start or end are declared as well.
            int dragFlags = ItemTouchHelper.Up | ItemTouchHelper.Down;
            int swipeFlags = ItemTouchHelper.Start | ItemTouchHelper.End;
            return MakeMovementFlags(dragFlags, swipeFlags);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            // The owner's result tells ItemTouchHelper whether the item actually moved to the
            // target position.
            return _upDownMovableAware.OnItemMove(viewHolder.AdapterPosition, target.AdapterPosition);
        }

        public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
        {
            // Any non-idle state, dragging or swiping, marks the holder as moving.
            if (actionState != ItemTouchHelper.ActionStateIdle)
            {
                if (viewHolder is IUpDownMovableItemViewHolder holder)
                {
                    holder.OnMoving();
                }
            }
            base.OnSelectedChanged(viewHolder, actionState);
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // The owner receives the adapter position of the swiped item.
            _upDownMovableAware.OnItemMoveDismiss(viewHolder.AdapterPosition);
        }
    }
}
