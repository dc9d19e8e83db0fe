// Stand-in for the Android API (not drawn): AndroidX.Core, AndroidX.CoordinatorLayout,
// AndroidX.SwipeRefreshLayout and AndroidX.ViewPager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.View.Menu;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>The color from values/*.xml (&lt;color&gt;), opaque black if there is none.</summary>
        public static int GetColor(Context context, int id) => ResourceRegistry.ParseColor(ResourceRegistry.GetValueText("color", id));

        /// <summary>
        /// Every state of the list gets the one color from GetColor, whereas Android loads a
        /// color-state-list resource, whose colors can differ per state.
        /// </summary>
        public static ColorStateList GetColorStateList(Context context, int id) => new ColorStateList(GetColor(context, id));

        /// <summary>A drawable for the resource: a GradientDrawable for &lt;shape&gt; files or when no file is found.</summary>
        public static Drawable GetDrawable(Context context, int id)
        {
            if (id == 0)
            {
                return null;
            }

            // An id with no matching file still gives an empty GradientDrawable here; Android
            // throws Resources.NotFoundException for an unknown id.
            Drawable drawable = new GradientDrawable();
            foreach (var name in ResourceRegistry.GetNames("Drawable", id))
            {
                var path = ResourceRegistry.IsInitialized ? ResourceRegistry.FindFile(Path.Combine(ResourceRegistry.ResourcesFolder, "drawable"), name) : null;
                if (path != null)
                {
                    // Any root other than shape becomes a plain Drawable, whereas Android makes a
                    // type to match the root, such as VectorDrawable for vector or
                    // StateListDrawable for selector.
                    drawable = System.Xml.Linq.XDocument.Load(path).Root.Name.LocalName == "shape" ? new GradientDrawable() : new Drawable();
                    break;
                }
            }

            drawable.ResourceId = id;
            return drawable;
        }
    }

    public static class FileProvider
    {
        /// <summary>content://{authority}{absolute path}: Uri.Path is the file's path.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            // FileProvider on Android maps the file through the roots in its paths XML to a named
            // segment and throws IllegalArgumentException for a file outside them; here any file
            // is accepted.
            return Android.Net.Uri.Parse("content://" + authority + new Uri(file.AbsolutePath).AbsolutePath);
        }
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int End = 8388613;
        public const int Start = 8388611;
    }

    public static class MenuItemCompat
    {
        public static Android.Views.View GetActionView(IMenuItem item) => item.ActionView;

        public static IMenuItem SetOnActionExpandListener(IMenuItem item, IOnActionExpandListener listener)
        {
            (item as MenuItemImpl)?.SetOnActionExpandListener(listener);
            return item;
        }

        public interface IOnActionExpandListener : IJavaObject
        {
            bool OnMenuItemActionCollapse(IMenuItem item);

            bool OnMenuItemActionExpand(IMenuItem item);
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    [Register("androidx/coordinatorlayout/widget/CoordinatorLayout")]
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                // Only the anchor is read; layout_behavior, layout_anchorGravity and the other
                // attributes Android reads are ignored.
                AnchorId = ResourceRegistry.GetReferenceId(attrs.App("layout_anchor"));
            }

            public int AnchorId { get; set; }
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    [Register("androidx/swiperefreshlayout/widget/SwipeRefreshLayout")]
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        /// <summary>Host input: the user pulls the list down; shows the spinner and raises Refresh.</summary>
        public void SimulatePullToRefresh()
        {
            if (Enabled && !Refreshing)
            {
                Refreshing = true;
                Refresh?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        /// <summary>
        /// Android's base InstantiateItem throws UnsupportedOperationException when not overridden;
        /// here it gives null.
        /// </summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        /// <summary>The view that shows the page object (stand-in: used to find the current page's view).</summary>
        internal virtual Android.Views.View ViewOf(Java.Lang.Object @object) => @object as Android.Views.View;
    }

    /// <summary>Pages within one of the current one are instantiated; only the current page's view counts as shown.</summary>
    [Register("androidx/viewpager/widget/ViewPager")]
    public class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        private readonly Dictionary<int, Java.Lang.Object> _pages = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter _adapter;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _pages.Clear();
                CurrentItem = 0;
                Populate();
            }
        }

        public int CurrentItem { get; private set; }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null)
            {
                return;
            }

            // smoothScroll is ignored, and only OnPageSelected reaches listeners, whereas Android
            // also reports OnPageScrolled during the move.
            item = Math.Max(0, Math.Min(_adapter.Count - 1, item));
            var changed = item != CurrentItem;
            CurrentItem = item;
            Populate();
            if (changed)
            {
                foreach (var listener in _listeners.ToList())
                {
                    listener.OnPageSelected(item);
                }
            }
        }

        internal override bool IsChildShown(Android.Views.View child)
        {
            return _adapter == null || !_pages.TryGetValue(CurrentItem, out var page) || _adapter.ViewOf(page) == child;
        }

        private void Populate()
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                return;
            }

            _adapter.StartUpdate(this);
            for (var position = Math.Max(0, CurrentItem - 1); position <= Math.Min(_adapter.Count - 1, CurrentItem + 1); position++)
            {
                // Pages that fall out of range stay in the map and are never passed to
                // DestroyItem, as Android does.
                if (!_pages.ContainsKey(position))
                {
                    _pages[position] = _adapter.InstantiateItem(this, position);
                }
            }

            _adapter.SetPrimaryItem(this, CurrentItem, _pages[CurrentItem]);
            _adapter.FinishUpdate(this);
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageScrollStateChanged(int state);

            void OnPageSelected(int position);
        }
    }
}
