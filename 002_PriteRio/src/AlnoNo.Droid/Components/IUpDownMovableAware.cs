/*
 * Contract for up-down item moves: a move between positions, dismissing one, confirming moves, and
 * finishing.
 */
namespace AlnoNo.Droid.Components
{
    public interface IUpDownMovableAware
    {
        bool OnItemMove(int fromPosition, int toPosition);
        void OnItemMoveDismiss(int position);
        void OnItemMoveConfirmed();
        void OnUpDownMovableFinished();
    }
}
