/*
 * Animatable view holder that can be made movable and is notified when moving starts and finishes.
 */
namespace AlnoNo.Droid.Components
{
    public interface IUpDownMovableItemViewHolder : IAnimatableViewHolder<float>
    {
        bool IsUpDownMovable { get; set; }
        void OnMoving();
        void OnFinished();
    }
}
