/*
 * Item animator that slides a selectable view holder between two float values on a change pass
 * when a flag from an ISlidingValueProvider differs before and after layout. The pre- and
 * post-layout records store that flag in a custom holder info, and AnimateChange compares the two.
 * On a difference it runs a 250 ms ValueAnimator whose updates reach the holder through
 * FloatViewHolderItemAnimationListener. Running animators are tracked per holder so IsRunning and
 * EndAnimations account for them, and changes it does not animate are reported finished at once.
 */
using Android.Animation;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace AlnoNo.Droid.Components
{
    public class SlidingAnimator : DefaultItemAnimator
    {
        /// <summary>
        /// Returned by ObtainHolderInfo, which lets the record methods and AnimateChange cast the
        /// base holder infos to this type.
        /// </summary>
        class ItemViewHolderInfo : ItemAnimator.ItemHolderInfo
        {
            public ItemViewHolderInfo()
            { }

            protected ItemViewHolderInfo(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            { }

            public bool Value { get; set; }
        }

        private const long Duration = 250;
        
        /// <summary>
        /// One running animator per view holder; an entry is removed by that animator's end
        /// handler.
        /// </summary>
        private readonly ConcurrentDictionary<RecyclerView.ViewHolder, Animator> _animators;
        private readonly ISlidingValueProvider _slidingValueProvider;
        

        private SlidingAnimator()
        {
            _animators = new ConcurrentDictionary<RecyclerView.ViewHolder, Animator>();
        }

        public SlidingAnimator(ISlidingValueProvider slidingValueProvider) : this()
        {
            _slidingValueProvider = slidingValueProvider;
        }

        // Methods

        public override bool AnimateChange(RecyclerView.ViewHolder oldHolder, RecyclerView.ViewHolder newHolder, ItemAnimator.ItemHolderInfo preInfo, ItemAnimator.ItemHolderInfo postInfo)
        {
            var preItemInfo = (ItemViewHolderInfo) preInfo;
            var postItemInfo = (ItemViewHolderInfo) postInfo;

            // The same-holder check relies on CanReuseUpdatedViewHolder returning true, which
            // keeps the old holder for the change.
            if (newHolder is ISelectableItemViewHolder viewHolder && 
                oldHolder == newHolder &&
                preItemInfo.Value != postItemInfo.Value)
            {
                var start = viewHolder.GetAnimationStartValue(this);
                var end = viewHolder.GetAnimationEndValue(this);

                var animator = ValueAnimator.OfFloat(start, end);

                animator.SetDuration(Duration);
                animator.AddUpdateListener(new FloatViewHolderItemAnimationListener(this, viewHolder));

                // Keep track of animation (ending the holder's running one first)
                if (_animators.TryRemove(newHolder, out var running))
                {
                    // Removing before cancelling matters: Cancel fires the old animator's end
                    // handler, which removes the holder's entry and dispatches its finish, so
                    // storing the new animator first would let that handler drop it.
                    running.Cancel();
                }

                _animators[newHolder] = animator;

                EventHandler onAnimationEnd = null;
                onAnimationEnd = (s, e) =>
                {
                    // Remove Listeners
                    animator.AnimationEnd -= onAnimationEnd;
                    animator.RemoveAllUpdateListeners();

                    // Update model
                    viewHolder.OnAnimationFinished(start, end);

                    // Dispatch to View
                    _animators.Remove(newHolder, out var value);
                    DispatchAnimationFinished(newHolder);
                };
                animator.AnimationEnd += onAnimationEnd;
                
                animator.Start();

                return true;
            }

            // Each change passed to AnimateChange must end in DispatchAnimationFinished for its
            // holders; when nothing is animated this is done here at once, for both holders if
            // they differ.
            DispatchAnimationFinished(oldHolder);
            if (newHolder != oldHolder)
            {
                DispatchAnimationFinished(newHolder);
            }

            return false;
        }

        public override void EndAnimations()
        {
            base.EndAnimations();
            foreach (var animatorEntry in _animators)
            {
                // Cancel ends the animation, whose end handler dispatches the finish
                animatorEntry.Value.Cancel();
                // Dispatches only for entries the end handler did not already remove.
                if (_animators.ContainsKey(animatorEntry.Key))
                {
                    DispatchAnimationFinished(animatorEntry.Key);
                }
            }
            _animators.Clear();
        }

        public override bool CanReuseUpdatedViewHolder(RecyclerView.ViewHolder viewHolder)
        {
            return true;
        }

        /// <summary>
        /// Also reports running while any slide animator is tracked.
        /// </summary>
        public override bool IsRunning => base.IsRunning || _animators.Count > 0;

        public override ItemAnimator.ItemHolderInfo RecordPreLayoutInformation(RecyclerView.State state, RecyclerView.ViewHolder viewHolder, int changeFlags, IList<Java.Lang.Object> payloads)
        {
            var holderInfo = (ItemViewHolderInfo) base.RecordPreLayoutInformation(state, viewHolder, changeFlags, payloads);
            // The flag is sampled both before and after layout so AnimateChange can tell whether
            // it flipped.
            holderInfo.Value = _slidingValueProvider.GetSlidingValue(viewHolder);
            return holderInfo;
        }

        public override ItemAnimator.ItemHolderInfo RecordPostLayoutInformation(RecyclerView.State state, RecyclerView.ViewHolder viewHolder)
        {
            var holderInfo = (ItemViewHolderInfo) base.RecordPostLayoutInformation(state, viewHolder);
            holderInfo.Value = _slidingValueProvider.GetSlidingValue(viewHolder);
            return holderInfo;
        }

        public override ItemAnimator.ItemHolderInfo ObtainHolderInfo()
        {
            return new ItemViewHolderInfo();
        }
    }
}
