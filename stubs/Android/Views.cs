// Stand-in for the Android API (not drawn): Android.Views. Views keep their state and raise their events;
// measuring and layout only record numbers. SimulateTap is the host's way to tap a view.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using AndroidX.AppCompat.View.Menu;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48,
    }

    public interface IViewParent : IJavaObject
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext)
        {
            ThemeResId = themeResId;
        }

        /// <summary>The theme set last (stand-in: nothing is styled).</summary>
        public int ThemeResId { get; private set; }

        public virtual void SetTheme(int resid) => ThemeResId = resid;
    }

    public sealed class Window : Java.Lang.Object
    {
        internal Window(View decorView)
        {
            DecorView = decorView;
        }

        public View DecorView { get; }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float _x;
        private readonly float _y;

        private MotionEvent(MotionEventActions action, float x, float y)
        {
            ActionMasked = action;
            _x = x;
            _y = y;
        }

        public MotionEventActions Action => ActionMasked;

        public MotionEventActions ActionMasked { get; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);

        public float GetX() => _x;

        public float GetY() => _y;
    }

    [Register("android/view/View")]
    public class View : Java.Lang.Object
    {
        private static readonly IBinder _windowToken = new Binder();

        private IOnClickListener _clickListener;
        private IOnLongClickListener _longClickListener;
        private ViewGroup.LayoutParams _layoutParameters;

        public View(Context context) : this(context, null)
        {
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        /// <summary>
        /// Only the id, visibility, enabled, clickable and tag attributes are read, and both style
        /// arguments are ignored, unlike Android, which applies every view attribute and the given
        /// styles.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            if (attrs != null)
            {
                var id = attrs.Android("id");
                if (id != null)
                {
                    Id = ResourceRegistry.GetReferenceId(id);
                }

                switch (attrs.Android("visibility"))
                {
                    case "invisible":
                        VisibilityField = ViewStates.Invisible;
                        break;
                    case "gone":
                        VisibilityField = ViewStates.Gone;
                        break;
                }

                EnabledField = attrs.AndroidBool("enabled") ?? true;
                ClickableField = attrs.AndroidBool("clickable") ?? false;
                var tag = attrs.Android("tag");
                if (tag != null)
                {
                    Tag = ResourceRegistry.ResolveReference(tag, "string");
                }
            }
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public Context Context { get; }

        public int Id { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public IViewParent Parent { get; internal set; }

        public virtual ViewStates Visibility
        {
            get => VisibilityField;
            set => VisibilityField = value;
        }

        public virtual bool Enabled
        {
            get => EnabledField;
            set
            {
                EnabledField = value;
                RefreshDrawableState();
            }
        }

        public virtual bool Selected
        {
            get => SelectedField;
            set
            {
                SelectedField = value;
                RefreshDrawableState();
            }
        }

        public bool Clickable
        {
            get => ClickableField;
            set => ClickableField = value;
        }

        public bool LongClickable { get; set; }

        public bool IsFocused { get; private set; }

        public bool IsAttachedToWindow { get; private set; }

        /// <summary>True when this view and all its parents are visible (and it is the current page of a ViewPager).</summary>
        public bool IsShown
        {
            get
            {
                View view = this;
                while (view != null)
                {
                    if (view.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }

                    var parent = view.Parent as ViewGroup;
                    if (parent != null && !parent.IsChildShown(view))
                    {
                        return false;
                    }

                    view = parent;
                }

                return true;
            }
        }

        /// <summary>
        /// Every attached view gets the same single binder here, unlike Android, which gives each
        /// window its own token.
        /// </summary>
        public IBinder WindowToken => IsAttachedToWindow ? _windowToken : null;

        public Drawable Background { get; set; }

        public float Alpha { get; set; } = 1f;

        public float Rotation { get; set; }

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public int MeasuredWidth { get; private set; }

        public int MeasuredHeight { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public ViewGroup.LayoutParams LayoutParameters
        {
            get => _layoutParameters;
            set
            {
                _layoutParameters = value;
                RequestLayout();
            }
        }

        public int[] GetDrawableState() => OnCreateDrawableState(0);

        internal ViewStates VisibilityField { get; set; }

        internal bool EnabledField { get; set; } = true;

        internal bool SelectedField { get; set; }

        internal bool ClickableField { get; set; }

        public void SetOnClickListener(IOnClickListener l)
        {
            _clickListener = l;
            ClickableField = true;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            _longClickListener = l;
            LongClickable = true;
        }

        /// <summary>Calls the click listener and the Click handlers; true if there was any.</summary>
        public bool CallOnClick()
        {
            var handled = false;
            if (_clickListener != null)
            {
                _clickListener.OnClick(this);
                handled = true;
            }

            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }

            return handled;
        }

        public virtual bool PerformClick() => CallOnClick();

        public virtual bool PerformLongClick() => _longClickListener?.OnLongClick(this) ?? false;

        /// <summary>
        /// Host input: a finger tap on this view, as Android delivers it. Touch handlers get Down and Up; if none
        /// handled them, the view is clicked. Returns false if the view is hidden or disabled.
        /// </summary>
        public bool SimulateTap()
        {
            if (!IsShown || !Enabled)
            {
                return false;
            }

            if (Touch != null)
            {
                var down = new TouchEventArgs(false, MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, 0));
                Touch(this, down);
                var up = new TouchEventArgs(false, MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, 0));
                Touch(this, up);
                if (down.Handled || up.Handled)
                {
                    return true;
                }
            }

            return PerformClick();
        }

        /// <summary>Host input: a long press on this view.</summary>
        public bool SimulateLongPress() => IsShown && Enabled && PerformLongClick();

        /// <summary>
        /// This always takes focus and returns true, unlike Android, which returns false and does
        /// not take focus for a view that is not focusable or not visible.
        /// </summary>
        public bool RequestFocus()
        {
            IsFocused = true;
            if (FindActivity(Context) is Android.App.Activity activity)
            {
                if (activity.CurrentFocus != null && activity.CurrentFocus != this)
                {
                    activity.CurrentFocus.IsFocused = false;
                }

                activity.CurrentFocus = this;
            }

            return true;
        }

        public virtual void ClearFocus()
        {
            IsFocused = false;
            if (FindActivity(Context) is Android.App.Activity activity && activity.CurrentFocus == this)
            {
                activity.CurrentFocus = null;
            }
        }

        public View FindViewById(int id) => id == 0 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id)
            where T : View
        {
            var view = FindViewById(id);
            if (view == null || view is T)
            {
                return (T)view;
            }

            throw new InvalidCastException($"View {ResourceRegistry.GetIdName(id) ?? id.ToString()} is a {view.GetType().FullName}, not a {typeof(T).FullName}.");
        }

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : AndroidX.Core.Content.ContextCompat.GetDrawable(Context, resid);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Android, which draws the background, content and
        /// children.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        public void Invalidate()
        {
        }

        public void PostInvalidate()
        {
        }

        /// <summary>
        /// Schedules no layout pass in this stub, unlike Android, which marks the view and its
        /// parents for a new layout.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        /// <summary>
        /// Only the layout params and the spec set the size here, with no onMeasure call, so
        /// WrapContent or an unspecified size gives 0 unless the mode is Exactly, unlike Android,
        /// which measures the view's content.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = Resolve(widthMeasureSpec, _layoutParameters?.Width ?? 0);
            MeasuredHeight = Resolve(heightMeasureSpec, _layoutParameters?.Height ?? 0);
        }

        /// <summary>
        /// Only records the bounds here, unlike Android, which also calls onLayout and the
        /// size-change callbacks, so children get no positions.
        /// </summary>
        public void Layout(int l, int t, int r, int b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        public bool Post(Action action)
        {
            Looper.MainLooper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.MainLooper.Post(action, delayMillis);
            return true;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        /// <summary>Starts the animation; it ends on the next pump of the UI thread.</summary>
        public void StartAnimation(Android.Views.Animations.Animation animation) => animation?.Run();

        /// <summary>
        /// The state is built and then dropped, unlike Android, which passes the new state to the
        /// background and other drawables.
        /// </summary>
        public void RefreshDrawableState() => OnCreateDrawableState(0);

        /// <summary>
        /// Only Enabled and Selected add states here, unlike Android, which also reports focus,
        /// press, window focus and other states.
        /// </summary>
        protected virtual int[] OnCreateDrawableState(int extraSpace)
        {
            var state = new List<int>();
            if (Enabled)
            {
                state.Add(16842910);
            }

            if (Selected)
            {
                state.Add(16842913);
            }

            return state.Concat(new int[extraSpace]).ToArray();
        }

        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
        {
            var i = baseState.Length - 1;
            while (i >= 0 && baseState[i] == 0)
            {
                i--;
            }

            Array.Copy(additionalState, 0, baseState, i + 1, Math.Min(additionalState.Length, baseState.Length - i - 1));
            return baseState;
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        internal virtual void DispatchAttached(bool attached)
        {
            if (IsAttachedToWindow == attached)
            {
                return;
            }

            IsAttachedToWindow = attached;
            if (attached)
            {
                OnAttachedToWindow();
            }
            else
            {
                OnDetachedFromWindow();
            }
        }

        internal static Context FindActivity(Context context)
        {
            while (context != null && !(context is Android.App.Activity))
            {
                context = (context as ContextWrapper)?.BaseContext;
            }

            return context;
        }

        private static int Resolve(int spec, int wanted)
        {
            var mode = MeasureSpec.GetMode(spec);
            var size = MeasureSpec.GetSize(spec);
            if (mode == MeasureSpecMode.Exactly)
            {
                return size;
            }

            return wanted > 0 ? (mode == MeasureSpecMode.AtMost ? Math.Min(wanted, size) : wanted) : 0;
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener : IJavaObject
        {
            bool OnLongClick(View v);
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));

            public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public MotionEvent Event { get; }

            public bool Handled { get; set; }
        }
    }

    [Register("android/view/ViewGroup")]
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public void AddView(View child) => AddView(child, -1, null);

        public void AddView(View child, int index) => AddView(child, index, null);

        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            }

            if (@params != null || child.LayoutParameters == null)
            {
                child.LayoutParameters = @params ?? GenerateDefaultLayoutParams();
            }

            child.Parent = this;
            _children.Insert(index < 0 || index > _children.Count ? _children.Count : index, child);
            if (IsAttachedToWindow)
            {
                child.DispatchAttached(true);
            }
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
                view.DispatchAttached(false);
            }
        }

        public void RemoveViewAt(int index) => RemoveView(_children[index]);

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children.ToList())
            {
                RemoveView(child);
            }
        }

        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0)
            {
                return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            }

            var mode = MeasureSpec.GetMode(spec);
            if (childDimension == LayoutParams.MatchParent)
            {
                return MeasureSpec.MakeMeasureSpec(size, mode);
            }

            return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        /// <summary>Whether a child counts as shown (a ViewPager shows only its current page).</summary>
        internal virtual bool IsChildShown(View child) => true;

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        internal override void DispatchAttached(bool attached)
        {
            if (IsAttachedToWindow == attached)
            {
                return;
            }

            base.DispatchAttached(attached);
            foreach (var child in _children.ToList())
            {
                child.DispatchAttached(attached);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                // A missing layout_width or layout_height becomes WrapContent here, unlike
                // Android, which throws when either is absent.
                Width = ParseSize(attrs?.Android("layout_width"));
                Height = ParseSize(attrs?.Android("layout_height"));
            }

            public int Width { get; set; }

            public int Height { get; set; }

            private static int ParseSize(string value)
            {
                switch (value)
                {
                    case null:
                    case "wrap_content":
                        return WrapContent;
                    case "match_parent":
                    case "fill_parent":
                        return MatchParent;
                    default:
                        return (int)ResourceRegistry.ParseDimension(value);
                }
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                var margin = attrs?.Android("layout_margin");
                LeftMargin = Dimension(attrs?.Android("layout_marginLeft") ?? attrs?.Android("layout_marginStart") ?? margin);
                TopMargin = Dimension(attrs?.Android("layout_marginTop") ?? margin);
                RightMargin = Dimension(attrs?.Android("layout_marginRight") ?? attrs?.Android("layout_marginEnd") ?? margin);
                BottomMargin = Dimension(attrs?.Android("layout_marginBottom") ?? margin);
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            private static int Dimension(string value) => value == null ? 0 : (int)ResourceRegistry.ParseDimension(value);
        }
    }

    /// <summary>Animates nothing: the values are set at once and the listener hears the end on the next pump.</summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private Animator.IAnimatorListener _listener;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        public ViewPropertyAnimator Alpha(float value)
        {
            _view.Alpha = value;
            return this;
        }

        public ViewPropertyAnimator Rotation(float value)
        {
            _view.Rotation = value;
            return this;
        }

        public ViewPropertyAnimator TranslationX(float value)
        {
            _view.TranslationX = value;
            return this;
        }

        public ViewPropertyAnimator TranslationY(float value)
        {
            _view.TranslationY = value;
            return this;
        }

        /// <summary>
        /// The duration is ignored, unlike Android, which runs the animation over that time.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long duration) => this;

        public ViewPropertyAnimator SetListener(Animator.IAnimatorListener listener)
        {
            if (_listener == null && listener != null)
            {
                Looper.MainLooper.Post(() =>
                {
                    // Both callbacks get null here, unlike Android, which passes the animator that
                    // is running.
                    _listener?.OnAnimationStart(null);
                    _listener?.OnAnimationEnd(null);
                });
            }

            _listener = listener;
            return this;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>The fragment manager that &lt;fragment&gt; tags join (the child manager inside a fragment).</summary>
        internal AndroidX.Fragment.App.FragmentManager FragmentManager { get; set; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context) { FragmentManager = context?.LayoutFragmentManager };

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var path = ResourceRegistry.GetXmlFile("Layout", "layout", resource);
            return LayoutXml.Inflate(this, System.Xml.Linq.XDocument.Load(path).Root, root, attachToRoot);
        }

        internal LayoutInflater CloneFor(AndroidX.Fragment.App.FragmentManager fragmentManager) => new LayoutInflater(Context) { FragmentManager = fragmentManager };
    }

    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var path = ResourceRegistry.GetXmlFile("Menu", "menu", menuRes);
            LayoutXml.InflateMenu(_context, System.Xml.Linq.XDocument.Load(path).Root, (MenuBuilder)menu);
        }
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();

        void Clear();
    }

    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }

        bool IsVisible { get; }

        bool IsEnabled { get; }

        bool IsCheckable { get; }

        bool IsChecked { get; }

        bool IsActionViewExpanded { get; }

        bool HasSubMenu { get; }

        ISubMenu SubMenu { get; }

        Drawable Icon { get; }

        View ActionView { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetChecked(bool @checked);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetIcon(int iconRes);

        bool ExpandActionView();

        bool CollapseActionView();
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags
    {
        None = 0,
        Implicit = 1,
        Forced = 2,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static InputMethodManager Instance { get; } = new InputMethodManager();

        /// <summary>Whether the soft keyboard is up (stand-in: for the host).</summary>
        public bool IsSoftInputShown { get; private set; }

        /// <summary>
        /// The view and flags are ignored and the keyboard always counts as shown, unlike Android,
        /// which can return false when the view is not the one taking input.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsSoftInputShown = true;
            return true;
        }

        /// <summary>
        /// The token and flags are ignored here, unlike Android, which hides the keyboard only for
        /// the window that the token names.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var wasShown = IsSoftInputShown;
            IsSoftInputShown = false;
            return wasShown;
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2,
    }

    /// <summary>A view animation: nothing moves; AnimationEnd is raised on the next pump of the UI thread.</summary>
    public abstract class Animation : Java.Lang.Object
    {
        private bool _pending;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public long Duration { get; set; }

        internal void Run()
        {
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            if (_pending)
            {
                return;
            }

            _pending = true;
            Looper.MainLooper.Post(() =>
            {
                _pending = false;
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
            });
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public class ScaleAnimation : Animation
    {
        /// <summary>
        /// Every argument is ignored and nothing is scaled, unlike Android, which stores these
        /// values and scales the view while the animation runs.
        /// </summary>
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, [GeneratedEnum] Dimension pivotXType, float pivotXValue, [GeneratedEnum] Dimension pivotYType, float pivotYValue)
        {
        }
    }
}
