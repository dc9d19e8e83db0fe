/*
 * Draws a round toggle that shows an image. When checked, a marker drawable is scaled in behind
 * the image. When unchecked, the image is tinted with the disabled colour. Setting Checked either
 * plays the marker scale together with a tint fade or, with animation off, jumps straight to
 * SetFinalState. The animators and their end handlers are built in Init, cleared by Release on
 * detach or dispose, and rebuilt on every attach. The animated branch of Checked therefore relies
 * on those fields being filled at the time.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.Content;
using Valrotro.Mobile.Android.Widgets;

namespace AlnoNo.Droid.Widgets.Toggle
{
    public class CircularImageToggle : MarkerButton
    {
        /// <summary>
        /// Shared by both scale animations and the tint animator so the marker and the tint finish
        /// together.
        /// </summary>
        private readonly long _animationDuration = 150;

        private Animation _checkAnimation;
        private Animation _uncheckAnimation;
        private ValueAnimator _imageColorAnimator;
        private ImageView _marker;
        private ImageView _image;

        public CircularImageToggle(Context context)
            : this(context, null)
        {
        }

        public CircularImageToggle(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context, attrs);
        }

        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java instance, and it does not
        /// call Init.
        /// </summary>
        public CircularImageToggle(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer): base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Release unhooks this view's handlers from the animations before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Release();
            base.Dispose(disposing);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // OnDetachedFromWindow releases the animations, so they are rebuilt here. Otherwise a
            // view that was detached and attached again would have none.
            InitAnimation();
        }

        protected override void OnDetachedFromWindow()
        {
            Release();

            base.OnDetachedFromWindow();
        }

        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                // Assigning the current value again returns early, so a running animation is not
                // restarted.
                if (base.Checked != value)
                {
                    base.Checked = value;

                    if (IsAnimationEnabled)
                    {
                        if (value)
                        {
                            // The marker is made visible before it grows from scale 0, because the
                            // last uncheck left it Invisible.
                            _marker.Visibility = ViewStates.Visible;
                            _marker.StartAnimation(_checkAnimation);
                            // Forward playback runs the animator from 1 to 0, so the disabled tint
                            // fades out.
                            _imageColorAnimator.Start();
                        }
                        else
                        {
                            // The marker stays visible while it shrinks; OnUncheckAnimationEnd
                            // hides it once the shrink finishes.
                            _marker.StartAnimation(_uncheckAnimation);
                            // Reverse runs the animator back from 0 to 1, so the tint fades in
                            // again.
                            _imageColorAnimator.Reverse();
                        }
                    }
                    else
                    {
                        SetFinalState();
                    }
                }
            }
        }


        /// <summary>
        /// The child views must be inflated and found first, because the background and image steps
        /// use _marker and _image.
        /// </summary>
        private void Init(Context context, IAttributeSet attrs)
        {
            InitViews(context, attrs);
            InitBackground();
            InitAnimation();
            InitImage();
        }

        /// <summary>
        /// Detaches the end and update handlers and drops the references. It can run more than
        /// once, since each field is checked for null first.
        /// </summary>
        private void Release()
        {
            if (_imageColorAnimator != null)
            {
                _imageColorAnimator.Update -= OnImageColorUpdate;
                _imageColorAnimator = null;
            }

            if (_checkAnimation != null)
            {
                _checkAnimation.AnimationEnd -= OnCheckAnimationEnd;
                _checkAnimation = null;
            }

            if (_uncheckAnimation != null)
            {
                _uncheckAnimation.AnimationEnd -= OnUncheckAnimationEnd;
                _uncheckAnimation = null;
            }
        }

        private void InitViews(Context context, IAttributeSet attrs)
        {
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Passing true for attachToRoot adds the layout's views under this toggle, which lets
            // FindViewById below find them.
            inflater.Inflate(Resource.Layout.widget_CircularImageToggle, this, true);
            _marker = FindViewById<ImageView>(Resource.Id.widget_toggle_marker);
            _image = FindViewById<ImageView>(Resource.Id.widget_toggle_image);
            if (attrs != null)
            {
                using (var arr = context.ObtainStyledAttributes(attrs, Resource.Styleable.CircularImageToggle, 0, 0))
                {
                    // Without this attribute, DisabledColor keeps the Color struct's default
                    // value, and that value is used for every tint.
                    if (arr.HasValue(Resource.Styleable.CircularImageToggle_disabled_color))
                    {
                        // The attribute is read as a resource id and resolved through the context,
                        // not read as a literal colour.
                        var disabledColorResourceId = arr.GetResourceId(Resource.Styleable.CircularImageToggle_disabled_color, 0);
                        DisabledColor = new Color(ContextCompat.GetColor(context, disabledColorResourceId));
                    }

                    if (arr.HasValue(Resource.Styleable.CircularImageToggle_android_src))
                    {
                        var drawable = arr.GetDrawable(Resource.Styleable.CircularImageToggle_android_src);
                        _image.SetImageDrawable(drawable);
                    }
                }
            }
        }

        private void InitBackground()
        {
            // The cast expects this drawable resource to inflate as a GradientDrawable.
            var background = (GradientDrawable)ContextCompat.GetDrawable(Context, Resource.Drawable.widget_toggle_checkedmarker);
            _marker.SetImageDrawable(background);
        }

        private void InitImage()
        {
            _image.Background = null;
        }

        private void InitAnimation()
        {
            // The old animator's handler is removed before it is replaced, so a discarded animator
            // never updates the image.
            if (_imageColorAnimator != null)
            {
                _imageColorAnimator.Update -= OnImageColorUpdate;
            }
            // The animated value is the tint strength: 1 is the full disabled tint and 0 is no
            // tint.
            _imageColorAnimator = ValueAnimator.OfFloat(new float[] { 1, 0 });
            _imageColorAnimator.SetDuration(_animationDuration);
            _imageColorAnimator.Update += OnImageColorUpdate;

            if (_checkAnimation != null)
            {
                _checkAnimation.AnimationEnd -= OnCheckAnimationEnd;
            }
            // Scales from 0 to 1 on both axes around the view's centre, which is the pivot at 0.5
            // relative to the view.
            _checkAnimation = new ScaleAnimation(0, 1, 0, 1, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f) { Duration = _animationDuration };
            _checkAnimation.AnimationEnd += OnCheckAnimationEnd;

            if (_uncheckAnimation != null)
            {
                _uncheckAnimation.AnimationEnd -= OnUncheckAnimationEnd;
            }

            _uncheckAnimation = new ScaleAnimation(1, 0, 1, 0, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f) { Duration = _animationDuration };
            _uncheckAnimation.AnimationEnd += OnUncheckAnimationEnd;
        }

        /// <summary>
        /// Sets the same end state that the two animation end handlers reach, without any
        /// animation.
        /// </summary>
        protected override void SetFinalState()
        {
            if (Checked)
            {
                _marker.Visibility = ViewStates.Visible;
                _image.SetColorFilter(null);
            }
            else
            {
                _marker.Visibility = ViewStates.Invisible;
                _image.SetColorFilter(DisabledColor, PorterDuff.Mode.SrcAtop);
            }
        }

        /// <summary>
        /// For example, with a disabled alpha of 200 and f = 0.25, the tint alpha is 50. At f = 0
        /// the filter is cleared instead of applying a tint with zero alpha.
        /// </summary>
        private void OnImageColorUpdate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            var f = (float)e.Animation.AnimatedValue;
            var color = AdjustAlpha(DisabledColor, f);

            if (f > 0)
            {
                _image.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
            }
            else
            {
                _image.SetColorFilter(null);
            }
        }

        /// <summary>
        /// Leaves the image untinted once the marker is fully grown, whatever value the tint
        /// animator delivered last.
        /// </summary>
        private void OnCheckAnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            _image.SetColorFilter(null);
        }

        private void OnUncheckAnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            // The marker is hidden only after it has shrunk, and the full tint is reapplied.
            _marker.Visibility = ViewStates.Invisible;
            _image.SetColorFilter(DisabledColor, PorterDuff.Mode.SrcAtop);
        }

        /// <summary>
        /// Set only from the disabled_color attribute in InitViews.
        /// </summary>
        protected Color DisabledColor { get; private set; }

        /// <summary>
        /// Only the alpha is scaled and then rounded; red, green and blue stay unchanged. For
        /// example, an alpha of 255 with factor 0.5 gives 127.5, which Math.Round takes to the even
        /// value 128.
        /// </summary>
        private static Color AdjustAlpha(Color color, float factor)
        {
            var alpha = (int)Math.Round(Color.GetAlphaComponent(color) * factor);
            var red = Color.GetRedComponent(color);
            var green = Color.GetGreenComponent(color);
            var blue = Color.GetBlueComponent(color);

            return Color.Argb(alpha, red, green, blue);
        }
    }
}
