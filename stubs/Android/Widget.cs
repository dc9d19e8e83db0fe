// Stand-in for the Android API (not drawn): Android.Widget. Setting Text raises TextChanged, setting Checked
// raises CheckedChange, PerformClick on a CompoundButton toggles it; Simulate* methods are host input.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Widgets that keep their state in plain fields and read a few Android attributes from the
    /// layout. Their setters raise the matching events at once on the calling thread, and the
    /// Simulate methods let the host play user input such as an editor action or scrolling a
    /// picker.
    /// </summary>
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }

        void Toggle();
    }

    [Register("android/widget/FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("android/widget/ScrollView")]
    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/LinearLayout")]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : this(context, null)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            float.TryParse(attrs.Android("weightSum"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weightSum);
            WeightSum = weightSum;
            Orientation = attrs.Android("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public float WeightSum { get; set; }

        public Orientation Orientation { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                float.TryParse(attrs.Android("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight);
                Weight = weight;
            }

            public float Weight { get; set; }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [Register("android/widget/RelativeLayout")]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr, 0)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("android/widget/ListView")]
    public class ListView : FrameLayout
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/Space")]
    public class Space : View
    {
        public Space(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/ProgressBar")]
    public class ProgressBar : View
    {
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Progress accepts any value here, while Android's setProgress clamps it into the range
        /// from zero to Max.
        /// </summary>
        public int Progress { get; set; }

        public int Max { get; set; } = 100;
    }

    [Register("android/widget/TextView")]
    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context) : this(context, null)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _text = attrs.AndroidText("text") ?? string.Empty;
            Hint = attrs.AndroidText("hint");
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>The text; setting it raises TextChanged as Android's TextWatcher does.</summary>
        public string Text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                TextChanged?.Invoke(this, new TextChangedEventArgs(_text, 0, old.Length, _text.Length));
            }
        }

        public string Hint { get; set; }

        public InputTypes InputType { get; set; }

        public float TextSize { get; private set; } = 14f;

        public ColorStateList TextColors { get; private set; }

        public void SetTextColor(Color color) => TextColors = new ColorStateList(color.ToArgb());

        public void SetTextColor(ColorStateList colors) => TextColors = colors;

        /// <summary>
        /// The unit is ignored and the size is stored as given, so TextSize reads back the number
        /// passed in; Android converts the size by the unit and reports it in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        /// <summary>Host input: the keyboard's action key (Done, Search ...); returns whether a handler consumed it.</summary>
        public bool SimulateEditorAction(ImeAction actionId)
        {
            var args = new EditorActionEventArgs(false, actionId, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }

            public bool Handled { get; set; }
        }
    }

    public sealed class KeyEvent : Java.Lang.Object
    {
        private KeyEvent()
        {
        }
    }

    [Register("android/widget/EditText")]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/AutoCompleteTextView")]
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/Button")]
    public class Button : TextView
    {
        public Button(Context context) : this(context, null)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("android/widget/CompoundButton")]
    public abstract class CompoundButton : Button, ICheckable
    {
        private bool _checked;

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _checked = attrs.AndroidBool("checked") ?? false;
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>Setting a new value raises CheckedChange, as Android's listener does.</summary>
        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    RefreshDrawableState();
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle() => Checked = !Checked;

        /// <summary>Toggles, then clicks (Android's CompoundButton.performClick).</summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    [Register("android/widget/CheckBox")]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : this(context, null)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The style arguments are dropped here and in the next constructor, while Android applies
        /// the given default style attribute and resource.
        /// </summary>
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    [Register("android/widget/Switch")]
    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("android/widget/ImageView")]
    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ImageResourceId = ResourceRegistry.GetReferenceId(attrs.Android("src"));
        }

        /// <summary>The image resource shown (stand-in: for the host), 0 if it is a drawable or none.</summary>
        public int ImageResourceId { get; private set; }

        public Drawable Drawable { get; private set; }

        public ColorFilter ColorFilter { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResourceId = resId;
            Drawable = null;
        }

        public void SetImageDrawable(Drawable drawable)
        {
            ImageResourceId = 0;
            Drawable = drawable;
        }

        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;

        public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }

    [Register("android/widget/ImageButton")]
    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }

    [Register("android/widget/NumberPicker")]
    public class NumberPicker : LinearLayout
    {
        private Drawable mSelectionDivider = new ColorDrawable(Color.Gray);
        private int _value;
        private IFormatter _formatter;

        public NumberPicker(Context context) : this(context, null)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The style arguments are dropped here and in the next constructor, while Android applies
        /// them.
        /// </summary>
        public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        /// <summary>
        /// Setting MinValue or MaxValue here neither checks for a negative value nor moves Value
        /// into the new range; Android's setMinValue and setMaxValue throw on a negative value and
        /// pull the current value inside the range.
        /// </summary>
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        /// <summary>The value; setting it in code does not raise ValueChanged (as on Android).</summary>
        public int Value
        {
            get => _value;
            set => _value = Math.Max(MinValue, Math.Min(MaxValue, value));
        }

        /// <summary>The text shown for a value (the formatter's, else the number).</summary>
        public string GetDisplayedValue(int value) => _formatter?.Format(value) ?? value.ToString();

        public void SetFormatter(IFormatter formatter) => _formatter = formatter;

        /// <summary>Host input: the user scrolls the picker to a value; raises ValueChanged.</summary>
        public void SimulateValueChange(int newValue)
        {
            var old = _value;
            Value = newValue;
            if (old != _value)
            {
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, _value));
            }
        }

        public interface IFormatter : IJavaObject
        {
            string Format(int value);
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; }

            public int OldVal { get; }

            public int NewVal { get; }
        }
    }

    [Register("android/widget/DatePicker")]
    public class DatePicker : FrameLayout
    {
        private DateTime _dateTime = DateTime.Today;

        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>The picked date; the host sets it to pick a date (clamped to MinDate/MaxDate).</summary>
        public DateTime DateTime
        {
            get => _dateTime;
            set
            {
                var ms = new DateTimeOffset(value.Date, TimeSpan.Zero).ToUnixTimeMilliseconds();
                if (MinDate != 0 && ms < MinDate)
                {
                    ms = MinDate;
                }

                if (MaxDate != 0 && ms > MaxDate)
                {
                    ms = MaxDate;
                }

                _dateTime = DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime.Date;
            }
        }

        /// <summary>Milliseconds since 1970 (0 = none).</summary>
        public long MinDate { get; set; }

        public long MaxDate { get; set; }
    }

    public class PopupWindow : Java.Lang.Object
    {
        private PopupWindow()
        {
        }

        public interface IOnDismissListener : IJavaObject
        {
            void OnDismiss();
        }
    }

    /// <summary>A toast; Show records it in HostUi.Toasts. Its View holds a TextView with id android:id/message.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(Context context, string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
            var layout = new LinearLayout(context);
            layout.AddView(new TextView(context) { Id = Android.Resource.Id.Message, Text = text });
            View = layout;
        }

        /// <summary>The text (stand-in: for the host).</summary>
        public string Text { get; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        /// <summary>True once Cancel was called (stand-in: for the host).</summary>
        public bool IsCanceled { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);

        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(context, text?.ToString(), duration);

        /// <summary>
        /// Gravity and offsets are ignored here; Android uses them to place the toast, though for
        /// text toasts only below API level 30.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show() => HostUi.AddToast(this);

        public void Cancel() => IsCanceled = true;
    }
}
