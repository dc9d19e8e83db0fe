/*
 * Base view for horizontal range bars: it reads colors and separator settings from the
 * HorizontalRangeLineView styleable attributes and gives subclasses two drawing helpers. DrawRange
 * paints one bar across the width, scaling each range's Start and End by a value-per-pixel unit
 * and filling ranges with HighlightColor and everything else with DisabledColor. DrawSeparators
 * draws evenly spaced vertical lines when HasSeparators is set. Subclasses choose the unit, the
 * bar positions and the call order.
 */
using Android.Content;
using AColor = Android.Graphics.Color;
using ACanvas = Android.Graphics.Canvas;
using APaint = Android.Graphics.Paint;
using AListView = Android.Widget.ListView;
using ARectF = Android.Graphics.RectF;
using AResource = Android.Resource;
using AService = Android.App.Service;
using AViewStates = Android.Views.ViewStates;
using AViewGroup = Android.Views.ViewGroup;
using AView = Android.Views.View;
using Android.Webkit;
using AndroidX.Core.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Java.Lang;
using AlnoNo.Core.Components;

namespace AlnoNo.Droid.Widgets
{
    public abstract class HorizontalRangeViewBase : AView
    {
        protected HorizontalRangeViewBase(Context context)
            : this(context, null)
        {
        }

        protected HorizontalRangeViewBase(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        protected HorizontalRangeViewBase(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>
        /// Defaults to 1 and keeps that value when no attributes are given or the attribute is
        /// absent.
        /// </summary>
        public int SeparatorWidth { get; set; } = 1;

        protected HorizontalRangeViewBase(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize(context, attrs);
        }

        public AColor DisabledColor { get; set; }

        public AColor HighlightColor { get; set; }

        public AColor SeparatorColor { get; set; }

        public bool HasSeparators { get; set; }

        public float SeparatorMaximum { get; set; }

        public float Maximum { get; set; }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            // Without attributes, every property keeps its default, with the colors at their
            // struct default and SeparatorWidth at 1.
            if (attrs == null)
                return;
            using (var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.HorizontalRangeLineView, 0, 0))
            {
                if (typedArray.HasValue(Resource.Styleable.HorizontalRangeLineView_disabledColor))
                {
                    // Color attributes are read as resource ids and resolved through
                    // ContextCompat, so they must reference color resources.
                    var colorRes = typedArray.GetResourceId(Resource.Styleable.HorizontalRangeLineView_disabledColor, 0);
                    DisabledColor = new AColor(ContextCompat.GetColor(context, colorRes));
                }

                if (typedArray.HasValue(Resource.Styleable.HorizontalRangeLineView_hightlightColor))
                {
                    var colorRes = typedArray.GetResourceId(Resource.Styleable.HorizontalRangeLineView_hightlightColor, 0);
                    HighlightColor = new AColor(ContextCompat.GetColor(context, colorRes));
                }

                if (typedArray.HasValue(Resource.Styleable.HorizontalRangeLineView_hasSeparators))
                {
                    HasSeparators = typedArray.GetBoolean(Resource.Styleable.HorizontalRangeLineView_hasSeparators, false);
                }

                if (typedArray.HasValue(Resource.Styleable.HorizontalRangeLineView_separatorColor))
                {
                    var colorRes = typedArray.GetResourceId(Resource.Styleable.HorizontalRangeLineView_separatorColor, 0);
                    SeparatorColor = new AColor(ContextCompat.GetColor(context, colorRes));
                }

                if (typedArray.HasValue(Resource.Styleable.HorizontalRangeLineView_separatorWidth))
                {
                    // The width is first read as a plain integer; if that throws
                    // NumberFormatException, it is read as a dimension in pixels, defaulting to
                    // ConvertDpToPx(1).
                    try
                    {
                        SeparatorWidth = typedArray.GetInt(Resource.Styleable.HorizontalRangeLineView_separatorWidth, 1);
                    }
                    catch (NumberFormatException)
                    {
                        SeparatorWidth = typedArray.GetDimensionPixelSize(Resource.Styleable.HorizontalRangeLineView_separatorWidth, (int)this.ConvertDpToPx(1));
                    }
                }
            }
        }

        protected void DrawRange(ACanvas canvas, RangeCollection rangeCollection, float width, float y,
            float height, float unit)
        {
            using (var paint = new APaint())
            {
                // Tracks where the previous range ended, so the gap up to the next start can be
                // painted disabled.
                float lastEndPosition = 0;
                if (rangeCollection != null && rangeCollection.Count > 0)
                {
                    foreach (var range in rangeCollection)
                    {
                        var startPosition = (float) (range.Start / unit);
                        var endPosition = (float) (range.End / unit);
                        // Gaps are measured from the previous range's end, so ranges in ascending
                        // order tile the bar. Example with unit 0.05 and ranges 2–4 and 6–8:
                        // disabled 0–40, highlight 40–80, disabled 80–120, highlight 120–160, then
                        // disabled to the end.
                        if (startPosition > lastEndPosition)
                            DrawFilledRect(canvas, paint, lastEndPosition, startPosition, y, height, DisabledColor);
                        // Empty or reversed ranges draw no highlight, but they can still move
                        // lastEndPosition forward.
                        if (startPosition < endPosition)
                            DrawFilledRect(canvas, paint, startPosition, endPosition, y, height,
                                HighlightColor);
                        lastEndPosition = System.Math.Max(startPosition, endPosition);
                    }
                }

                if (lastEndPosition < Width)
                    DrawFilledRect(canvas, paint, lastEndPosition, width, y, height, DisabledColor);
            }
        }

        protected void DrawSeparators(ACanvas canvas, float width, float y, float height)
        {
            if (HasSeparators)
            {
                // A positive SeparatorMaximum sets the number of separator intervals independently
                // of the data scale; otherwise there is one interval per unit of Maximum.
                var max = SeparatorMaximum > 0 ? SeparatorMaximum : Maximum;
                DrawVerticalSeparators(canvas, width, y, height, max);
            }
        }

        private void DrawFilledRect(ACanvas canvas, APaint paint, float start, float end, float y, float height,
            AColor color)
        {
            // Reset clears the shared paint so each rectangle uses only its own color.
            paint.Reset();
            paint.Color = color;
            canvas.DrawRect(start, y, end, y + height, paint);
        }

        private void DrawVerticalSeparators(ACanvas canvas, float width, float y, float height, float count)
        {
            if (count <= 0) return;
            using (var paint = new APaint())
            {
                paint.StrokeWidth = SeparatorWidth;
                paint.Color = SeparatorColor;
                var step = width / count;
                // Lines are drawn at offsets 0 through count inclusive: width 480 and count 24
                // give a 20-pixel step and 25 lines, the last at the right edge. A fractional
                // count such as 2.5 stops at offset 2.
                for (var offset = 0; offset <= count; offset++)
                    canvas.DrawLine(step * offset, y, step * offset, height, paint);
            }
        }
    }
}
