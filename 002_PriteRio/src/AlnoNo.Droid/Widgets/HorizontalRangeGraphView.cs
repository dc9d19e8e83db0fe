/*
 * Draws one horizontal bar per RangeCollection, stacked top to bottom and sharing the view's
 * height. The base class paints the gaps, the highlighted ranges and the optional vertical
 * separators across the whole height.
 */
using System.Collections.Generic;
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
    public class HorizontalRangeGraphView : HorizontalRangeViewBase
    {
        public HorizontalRangeGraphView(Context context)
            : this(context, null)
        {
        }

        public HorizontalRangeGraphView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public HorizontalRangeGraphView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public HorizontalRangeGraphView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public IReadOnlyList<RangeCollection> RangeCollections { get; set; }

        public override void Draw(ACanvas canvas)
        {
            base.Draw(canvas);
            var count = RangeCollections?.Count ?? 0;
            // When RangeCollections is null or empty, nothing is drawn beyond the base drawing.
            if (count <= 0)
                return;
            // unit is the data value per pixel: Maximum 24 on a 480-pixel view gives 0.05, so a
            // range from 6 to 12 spans pixels 120 to 240.
            var unit = Maximum / Width;
            var height = (float)Height / count;
            // With separators, each bar is one separator width thinner than its row: 4 rows in 100
            // pixels give 25-pixel rows and, with a separator width of 1, 24-pixel bars.
            var width = HasSeparators ? height - SeparatorWidth : height;
            for (var index = 0; index < count; index++)
                DrawRange(canvas, RangeCollections[index], Width, index * height, width, unit);
            DrawSeparators(canvas, Width, 0, Height);
        }
    }
}
