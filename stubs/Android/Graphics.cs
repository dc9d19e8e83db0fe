// Stand-in for the Android API (not drawn): Android.Graphics and Android.Graphics.Drawables keep values only.
using System;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b) : this(255 << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255))
        {
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color Gray => new Color(unchecked((int)0xFF808080));

        public static Color Transparent => new Color(0);

        public static Color White => new Color(-1);

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha & 255) << 24 | (red & 255) << 16 | (green & 255) << 8 | (blue & 255));

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

        public static int GetAlphaComponent(int color) => (color >> 24) & 255;

        public static int GetRedComponent(int color) => (color >> 16) & 255;

        public static int GetGreenComponent(int color) => (color >> 8) & 255;

        public static int GetBlueComponent(int color) => color & 255;

        public int ToArgb() => _argb;

        public static implicit operator int(Color color) => color._argb;

        public bool Equals(Color other) => other._argb == _argb;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => _argb;

        public override string ToString() => "#" + ((uint)_argb).ToString("X8");

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        /// <summary>
        /// A new Paint and Reset leave Color at 0, which is transparent, while Android's Paint
        /// starts and resets to opaque black.
        /// </summary>
        public void Reset()
        {
            Color = default;
            StrokeWidth = 0;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// Draws nothing in this stub, unlike Android, where DrawLine and DrawRect paint onto the
        /// canvas's bitmap.
        /// </summary>
        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }

        /// <summary>
        /// Always returns 1 here, while Android returns a save count that grows with each nested
        /// Save; Restore here restores nothing.
        /// </summary>
        public int Save() => 1;

        public void Restore()
        {
        }

        public void Translate(float dx, float dy)
        {
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Clear,
            Src,
            Dst,
            SrcOver,
            DstOver,
            SrcIn,
            DstIn,
            SrcOut,
            DstOut,
            SrcAtop,
            DstAtop,
            Xor,
            Multiply,
            Screen,
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }

        public PorterDuff.Mode Mode { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The drawable resource it came from (stand-in: for the host), 0 if none.</summary>
        public int ResourceId { get; internal set; }

        public ColorFilter ColorFilter { get; private set; }

        /// <summary>
        /// Both intrinsic sizes are 1 here; Android's base Drawable returns -1 for a drawable that
        /// has no intrinsic size.
        /// </summary>
        public virtual int IntrinsicHeight => 1;

        public virtual int IntrinsicWidth => 1;

        public Rect Bounds { get; } = new Rect();

        public void ClearColorFilter() => ColorFilter = null;

        public virtual void Draw(Canvas canvas)
        {
        }

        public void InvalidateSelf()
        {
        }

        public Drawable Mutate() => this;

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds.Left = left;
            Bounds.Top = top;
            Bounds.Right = right;
            Bounds.Bottom = bottom;
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
    }
}
