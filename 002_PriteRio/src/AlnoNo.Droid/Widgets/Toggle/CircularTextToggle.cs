/*
 * Draws a round toggle with a text label. When checked, a marker drawable is scaled in behind the
 * text, and the text colour moves from the default colour to white. Setting Checked either plays
 * the scale together with an ARGB colour animation, or calls SetFinalState when animation is off.
 * The animations are built in Init, cleared by Release on detach or dispose, and rebuilt on every
 * attach. The animated branch of Checked uses whatever InitAnimation last stored.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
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
    public class CircularTextToggle : MarkerButton
    {
        /// <summary>
        /// Shared by both scale animations and the text colour animator so they finish together.
        /// </summary>
        private readonly long _animationDuration = 150;

        private Animation _checkAnimation;
        private Animation _uncheckAnimation;
        private ValueAnimator _textColorAnimator;
        /// <summary>
        /// The colour list from XML, or the grey fallback; DefaultTextColor reads its default
        /// colour.
        /// </summary>
        private ColorStateList _textColor;
        private ImageView _marker;
        private TextView _text;

        public CircularTextToggle(Context context)
            : this(context, null)
        {
        }

        public CircularTextToggle(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context, attrs);
        }

        protected override void Dispose(bool disposing)
        {
            Release();
            base.Dispose(disposing);
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // OnDetachedFromWindow clears the animations, so they are rebuilt here for a view that
            // was detached and attached again.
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
                // Setting the current value again is ignored, so no animation is restarted.
                if (base.Checked != value)
                {
                    base.Checked = value;

                    if (IsAnimationEnabled)
                    {
                        if (value)
                        {
                            // The marker becomes visible before growing from scale 0, because the
                            // last uncheck left it Invisible.
                            _marker.Visibility = ViewStates.Visible;
                            _marker.StartAnimation(_checkAnimation);
                            _textColorAnimator.Start();
                        }
                        else
                        {
                            // The marker stays visible while shrinking; OnUncheckAnimationEnd
                            // hides it afterwards, and Reverse fades the text back to the default
                            // colour.
                            _marker.StartAnimation(_uncheckAnimation);
                            _textColorAnimator.Reverse();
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
        /// InitViews must run before InitAnimation, because InitAnimation reads DefaultTextColor,
        /// which depends on _textColor and _text.
        /// </summary>
        private void Init(Context context, IAttributeSet attrs)
        {
            InitViews(context, attrs);
            InitBackground();
            InitAnimation();
            InitText();
        }

        /// <summary>
        /// Detaches handlers and drops the animations. It can run more than once, since each field
        /// is checked for null.
        /// </summary>
        private void Release()
        {
            if (_textColorAnimator != null)
            {
                _textColorAnimator.Update -= OnTextColorUpdate;
                _textColorAnimator = null;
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
            inflater.Inflate(Resource.Layout.widget_CircularTextToggle, this, true);
            _marker = FindViewById<ImageView>(Resource.Id.widget_toggle_marker);
            _text = FindViewById<TextView>(Resource.Id.widget_toggle_text);
            if (attrs != null)
            {
                using (var arr = context.ObtainStyledAttributes(attrs, Resource.Styleable.CircularTextToggle, 0, 0))
                {
                    // With no text attribute this is null, and the label is cleared.
                    var text = arr.GetText(Resource.Styleable.CircularTextToggle_android_text);
                    _text.Text = text;

                    var textColor = arr.GetColorStateList(Resource.Styleable.CircularTextToggle_android_textColor);
                    if (textColor == null)
                    {
                        // Falls back to the grey colour list when the XML gives none, so
                        // DefaultTextColor and the animation share one start colour.
                        textColor = ContextCompat.GetColorStateList(context, Resource.Color.widgets_grayNormal);
                    }

                    _text.SetTextColor(textColor);
                    _textColor = textColor;

                    // The 14 dp default is converted to pixels, because the size is applied in Px
                    // units, and this avoids scaling it twice.
                    var textSize = arr.GetDimension(Resource.Styleable.CircularTextToggle_android_textSize, this.ConvertDpToPx(14));
                    _text.SetTextSize(ComplexUnitType.Px, textSize);
                }
            }
        }

        private void InitBackground()
        {
            var background = (GradientDrawable)ContextCompat.GetDrawable(Context, Resource.Drawable.widget_toggle_checkedmarker);
            _marker.SetImageDrawable(background);
        }

        private void InitText()
        {
            _text.Background = null;
        }

        private void InitAnimation()
        {
            var from = DefaultTextColor;
            var to = CheckedTextColor;
            if (_textColorAnimator != null)
            {
                _textColorAnimator.Update -= OnTextColorUpdate;
            }
            // ArgbEvaluator interpolates each channel separately between the two colours, which
            // are boxed as Java ints; the value runs from the default colour to white.
            _textColorAnimator = ValueAnimator.OfObject(new ArgbEvaluator(), new Java.Lang.Object[] { from.ToArgb(), to.ToArgb() });
            _textColorAnimator.SetDuration(_animationDuration);
            _textColorAnimator.Update += OnTextColorUpdate;

            if (_checkAnimation != null)
            {
                _checkAnimation.AnimationEnd -= OnCheckAnimationEnd;
            }
            _checkAnimation = new ScaleAnimation(0, 1, 0, 1, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f) { Duration = _animationDuration };
            _checkAnimation.AnimationEnd += OnCheckAnimationEnd;

            if (_uncheckAnimation != null)
            {
                _uncheckAnimation.AnimationEnd -= OnUncheckAnimationEnd;
            }

            // Shrinks from 1 to 0 around the view's centre; its end handler hides the marker.
            _uncheckAnimation = new ScaleAnimation(1, 0, 1, 0, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f) { Duration = _animationDuration };
            _uncheckAnimation.AnimationEnd += OnUncheckAnimationEnd;
        }

        /// <summary>
        /// Sets the end state that the animation end handlers reach, without animating.
        /// </summary>
        protected override void SetFinalState()
        {
            if (Checked)
            {
                _marker.Visibility = ViewStates.Visible;
                _text.SetTextColor(Color.White);
            }
            else
            {
                _marker.Visibility = ViewStates.Invisible;
                _text.SetTextColor(DefaultTextColor);
            }
        }

        private void OnTextColorUpdate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // AnimatedValue comes back from ArgbEvaluator as a boxed int and is wrapped in a Color
            // to apply it.
            _text.SetTextColor(new Color((int)e.Animation.AnimatedValue));
        }

        /// <summary>
        /// Pins the text to white once the marker has fully grown, whatever value the animator
        /// delivered last.
        /// </summary>
        private void OnCheckAnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            _text.SetTextColor(CheckedTextColor);
        }

        private void OnUncheckAnimationEnd(object sender, Animation.AnimationEndEventArgs e)
        {
            _marker.Visibility = ViewStates.Invisible;
            _text.SetTextColor(DefaultTextColor);
        }

        protected Color DefaultTextColor
        {
            get
            {
                // Uses the colour list's default colour, meaning the one not tied to any state.
                // Without a list it falls back to the grey resource through the text view's
                // context.
                return new Color(_textColor?.DefaultColor ?? ContextCompat.GetColor(_text.Context, Resource.Color.widgets_grayNormal));
            }
        }

        protected Color CheckedTextColor
        {
            get
            {
                return Color.White;
            }
        }
    }
}
