/*
 * A RelativeLayout with the same movable-versus-selected logic as the checkbox widget:
 * IsUpDownMovable and Selected cannot both be true, because turning either on turns the other off.
 * The movable flag is reported through the state_movable drawable attribute, which
 * OnCreateDrawableState adds only while the flag is set, so background selectors can style the
 * layout for that mode.
 */
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AViewClass = Android.Views.View;

namespace AlnoNo.Droid.Widgets
{
    public class CustomRelativeLayout : RelativeLayout
    {
        public CustomRelativeLayout(Context context) : base(context)
        {
        }

        public CustomRelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomRelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public CustomRelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CustomRelativeLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private static readonly int[] MovableStates = new int[]
        {
            Resource.Attribute.state_movable,
        };

        private bool _isUpDownMovable;

        public bool IsUpDownMovable
        {
            get => _isUpDownMovable;
            set
            {
                // The equality check avoids redundant drawable refreshes and stops the setter
                // calls between this property and Selected from looping.
                if (_isUpDownMovable != value)
                {
                    _isUpDownMovable = value;
                    if (value)
                    {
                        Selected = false;
                    }
                    this.RefreshDrawableState();
                }
            }
        }

        public override bool Selected
        {
            get => base.Selected;
            set
            {
                if (value)
                {
                    IsUpDownMovable = false;
                }
                base.Selected = value;
            }
        }

        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            if (_isUpDownMovable)
            {
                // Asking the base for extraSpace plus one slot leaves room for MergeDrawableStates
                // to append state_movable; without the reserved slot the merged state has nowhere
                // to go.
                var drawableState = base.OnCreateDrawableState(extraSpace + MovableStates.Length);
                MergeDrawableStates(drawableState, MovableStates);
                return drawableState;
            }

            return base.OnCreateDrawableState(extraSpace);
        }
    }
}
