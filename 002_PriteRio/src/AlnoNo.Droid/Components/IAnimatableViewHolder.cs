/*
 * Contract for a view holder driven by an item animator: it supplies start and end values,
 * receives each interpolated value, and is told when the animation finishes.
 */
using AndroidX.RecyclerView.Widget;

namespace AlnoNo.Droid.Components
{
    public interface IAnimatableViewHolder<TValue>
    {
        TValue GetAnimationStartValue(RecyclerView.ItemAnimator animator);
        TValue GetAnimationEndValue(RecyclerView.ItemAnimator animator);

        void OnAnimationUpdate(RecyclerView.ItemAnimator animator, TValue value);
        void OnAnimationFinished(TValue startValue, TValue endValue);
    }
}
