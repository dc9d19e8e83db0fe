using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AlnoNo.Droid.Widgets.Toggle;

namespace Valrotro.Mobile.Android.Widgets
{
    /// <summary>
    /// A toggle that shows a marker when it is checked. A tap toggles it; inside a single-select group
    /// (<see cref="ICheckedChangable{T}"/> of int) a checked toggle stays checked when tapped again.
    /// </summary>
    public abstract class MarkerButton : FrameLayout, ICheckedChangable<bool>
    {
        private bool _checked;
        private bool _isAnimationEnabled = true;

        protected MarkerButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
        }

        protected MarkerButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<bool> CheckedChanged;

        /// <summary>
        /// Whether a change of <see cref="Checked"/> is animated: not inside SetChecked(x, false), nor while the
        /// toggle is not attached to a window.
        /// </summary>
        public bool IsAnimationEnabled => _isAnimationEnabled && IsAttachedToWindow;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChanged?.Invoke(this, value);
                }
            }
        }

        public void SetChecked(bool isChecked, bool animate)
        {
            _isAnimationEnabled = animate;
            Checked = isChecked;
            _isAnimationEnabled = true;
            if (!animate)
            {
                SetFinalState();
            }
        }

        public override bool PerformClick()
        {
            if (!Checked || !(Parent is ICheckedChangable<int>))
            {
                Checked = !Checked;
            }

            return base.PerformClick();
        }

        protected abstract void SetFinalState();
    }
}
