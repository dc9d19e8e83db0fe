/*
 * Adapters that forward each frame of a ValueAnimator to an animatable view holder, passing along
 * the item animator that owns the animation. The generic base converts the animator's Java value
 * to TValue. The float variant unboxes it as a float, matching the ValueAnimator.OfFloat animators
 * created by SlidingAnimator.
 */
using Android.Animation;
using AndroidX.RecyclerView.Widget;
using Java.Lang;

namespace AlnoNo.Droid.Components
{
    public abstract class ViewHolderItemAnimationListener<TValue> : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
    {
        protected ViewHolderItemAnimationListener(RecyclerView.ItemAnimator itemAnimator, IAnimatableViewHolder<TValue> animatableViewHolder)
        {
            _itemAnimator = itemAnimator;
            _animatableViewHolder = animatableViewHolder;
        }

        // IMPLEMENTATION: ValueAnimator.IAnimatorUpdateListener

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            _animatableViewHolder.OnAnimationUpdate(_itemAnimator, ConvertValue(animation.AnimatedValue));
        }

        protected abstract TValue ConvertValue(Java.Lang.Object value);

        // Fields
        private readonly RecyclerView.ItemAnimator _itemAnimator;
        private readonly IAnimatableViewHolder<TValue> _animatableViewHolder;
    }


    public class FloatViewHolderItemAnimationListener : ViewHolderItemAnimationListener<float>
    {
        public FloatViewHolderItemAnimationListener(RecyclerView.ItemAnimator itemAnimator, IAnimatableViewHolder<float> animatableViewHolder)
            : base(itemAnimator, animatableViewHolder)
        { }

        protected override float ConvertValue(Object value) => (float)value;
    }
}
