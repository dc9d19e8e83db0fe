// Stand-in for the Android API (not drawn): AndroidX.AppCompat (activity, action bar, action mode, menus,
// popup menu, toolbar, search view, switch) and AndroidX.DrawerLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private readonly ActionBar _actionBar = new ActionBar();

        public ActionBar SupportActionBar => _actionBar;

        /// <summary>The toolbar set with SetSupportActionBar (stand-in: for the host).</summary>
        public AndroidX.AppCompat.Widget.Toolbar Toolbar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            Toolbar = toolbar;
            _actionBar.Toolbar = toolbar;
            if (toolbar != null)
            {
                toolbar.Title ??= Title;
                toolbar.NavigationListener = () => PerformOptionsItemSelected(MenuBuilder.HomeItem);
            }
        }

        public virtual bool OnSupportNavigateUp() => false;

        /// <summary>Starts a contextual action mode; HostUi.ActionMode holds it until it finishes.</summary>
        public AndroidX.AppCompat.View.ActionMode StartSupportActionMode(AndroidX.AppCompat.View.ActionMode.ICallback callback)
        {
            HostUi.ActionMode?.Finish();
            var mode = new AndroidX.AppCompat.View.ActionMode(this, callback);
            if (!callback.OnCreateActionMode(mode, mode.Menu))
            {
                return null;
            }

            callback.OnPrepareActionMode(mode, mode.Menu);
            HostUi.ActionMode = mode;
            return mode;
        }

        internal override void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            _actionBar.Title = Title;
            base.PerformCreate(savedInstanceState);
        }

        internal override bool PerformOptionsItemSelected(IMenuItem item)
        {
            if (base.PerformOptionsItemSelected(item))
            {
                return true;
            }

            return item.ItemId == Android.Resource.Id.Home && (_actionBar.DisplayOptions & ActionBar.DisplayHomeAsUp) != 0 && OnSupportNavigateUp();
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public const int DisplayHomeAsUp = 4;
        public const int DisplayShowTitle = 8;

        private string _title;
        private string _subtitle;

        internal ActionBar()
        {
        }

        public int DisplayOptions { get; private set; } = DisplayShowTitle;

        /// <summary>The home-as-up indicator drawable set last (stand-in: for the host), 0 for the default.</summary>
        public int HomeAsUpIndicator { get; private set; }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                if (Toolbar != null)
                {
                    Toolbar.Title = value;
                }
            }
        }

        public string Subtitle
        {
            get => _subtitle;
            set
            {
                _subtitle = value;
                if (Toolbar != null)
                {
                    Toolbar.Subtitle = value;
                }
            }
        }

        internal AndroidX.AppCompat.Widget.Toolbar Toolbar { get; set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => SetOption(DisplayHomeAsUp, showHomeAsUp);

        public void SetDisplayShowTitleEnabled(bool showTitle) => SetOption(DisplayShowTitle, showTitle);

        /// <summary>
        /// Does nothing in this stub; in AppCompat, this call makes the home corner of the action
        /// bar clickable.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled)
        {
        }

        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = resId;

        public void SetHomeAsUpIndicator(Drawable indicator) => HomeAsUpIndicator = indicator?.ResourceId ?? 0;

        private void SetOption(int option, bool on) => DisplayOptions = on ? DisplayOptions | option : DisplayOptions & ~option;
    }

    /// <summary>Opens/closes the drawer from the toolbar button and the home item while DrawerIndicatorEnabled.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        private readonly AndroidX.DrawerLayout.Widget.DrawerLayout _drawerLayout;

        /// <summary>
        /// The two content description ids are ignored in this stub; AppCompat's toggle uses them
        /// as the accessibility text for the open and closed drawer.
        /// </summary>
        public ActionBarDrawerToggle(Android.App.Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _drawerLayout = drawerLayout;
            if (toolbar != null)
            {
                toolbar.NavigationListener = () =>
                {
                    if (DrawerIndicatorEnabled)
                    {
                        Toggle();
                    }
                };
            }
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// Empty in this stub; AppCompat's version sets the toggle icon to match whether the drawer
        /// is open.
        /// </summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null && item.ItemId == Android.Resource.Id.Home && DrawerIndicatorEnabled)
            {
                Toggle();
                return true;
            }

            return false;
        }

        public void OnDrawerClosed(Android.Views.View drawerView)
        {
        }

        public void OnDrawerOpened(Android.Views.View drawerView)
        {
        }

        /// <summary>
        /// Empty in this stub; AppCompat's toggle moves its icon between the hamburger and the
        /// arrow as the slide offset changes.
        /// </summary>
        public void OnDrawerSlide(Android.Views.View drawerView, float slideOffset)
        {
        }

        public void OnDrawerStateChanged(int newState)
        {
        }

        private void Toggle()
        {
            if (_drawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                _drawerLayout.CloseDrawer(GravityCompat.Start);
            }
            else
            {
                _drawerLayout.OpenDrawer(GravityCompat.Start);
            }
        }
    }
}

namespace AndroidX.AppCompat.View
{
    /// <summary>A contextual action mode (HostUi.ActionMode while it runs).</summary>
    public class ActionMode : Java.Lang.Object
    {
        private readonly ICallback _callback;
        private string _title;

        internal ActionMode(Context context, ICallback callback)
        {
            _callback = callback;
            Menu = new MenuBuilder(context);
            MenuInflater = new MenuInflater(context);
        }

        public IMenu Menu { get; }

        public MenuInflater MenuInflater { get; }

        public string Title
        {
            get => _title;
            set => _title = value;
        }

        public void Invalidate() => _callback.OnPrepareActionMode(this, Menu);

        public void Finish()
        {
            if (HostUi.ActionMode == this)
            {
                HostUi.ActionMode = null;
                _callback.OnDestroyActionMode(this);
            }
        }

        /// <summary>Host input: taps an item of the action mode's menu.</summary>
        public bool SimulateItemClick(IMenuItem item) => item.IsVisible && item.IsEnabled && _callback.OnActionItemClicked(this, item);

        public interface ICallback : IJavaObject
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }
}

namespace AndroidX.AppCompat.View.Menu
{
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItemImpl> _items = new List<MenuItemImpl>();

        public MenuBuilder(Context context)
        {
            Context = context;
        }

        /// <summary>The toolbar's home/up item (android.R.id.home).</summary>
        internal static MenuItemImpl HomeItem { get; } = new MenuItemImpl(null, Android.Resource.Id.Home, "Home");

        public Context Context { get; }

        public bool OptionalIconsVisible { get; private set; }

        internal IReadOnlyList<MenuItemImpl> Items => _items;

        /// <summary>Called when an item is picked (set by PopupMenu).</summary>
        internal Func<IMenuItem, bool> ItemAction { get; set; }

        public void SetOptionalIconsVisible(bool visible) => OptionalIconsVisible = visible;

        public IMenuItem FindItem(int id)
        {
            foreach (var item in _items)
            {
                if (item.ItemId == id)
                {
                    return item;
                }

                var found = item.HasSubMenu ? item.SubMenu.FindItem(id) : null;
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public IMenuItem GetItem(int index) => _items[index];

        public int Size() => _items.Count;

        public void Clear() => _items.Clear();

        internal MenuItemImpl AddItem(int id, string title)
        {
            var item = new MenuItemImpl(this, id, title);
            _items.Add(item);
            return item;
        }

        internal bool PerformItemAction(IMenuItem item) => ItemAction?.Invoke(item) ?? false;
    }

    public sealed class SubMenuBuilder : MenuBuilder, ISubMenu
    {
        internal SubMenuBuilder(Context context, IMenuItem item) : base(context)
        {
            Item = item;
        }

        public IMenuItem Item { get; }
    }

    public sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        private readonly MenuBuilder _menu;
        private MenuItemCompat.IOnActionExpandListener _expandListener;

        internal MenuItemImpl(MenuBuilder menu, int id, string title)
        {
            _menu = menu;
            ItemId = id;
            Title = title;
        }

        public int ItemId { get; }

        /// <summary>The title as a plain string (stand-in: for the host).</summary>
        public string Title { get; private set; }

        public Java.Lang.ICharSequence TitleFormatted => Title == null ? null : new Java.Lang.CharSequence(Title);

        public bool IsVisible => Visible;

        public bool IsEnabled => Enabled;

        public bool IsCheckable => Checkable;

        public bool IsChecked => CheckedField;

        public bool IsActionViewExpanded { get; private set; }

        public bool HasSubMenu => SubMenu != null;

        public ISubMenu SubMenu { get; private set; }

        public Drawable Icon { get; private set; }

        public Android.Views.View ActionView { get; private set; }

        internal bool Visible { get; set; } = true;

        internal bool Enabled { get; set; } = true;

        internal bool Checkable { get; set; }

        internal bool CheckedField { get; set; }

        public IMenuItem SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            CheckedField = @checked;
            return this;
        }

        public IMenuItem SetEnabled(bool enabled)
        {
            Enabled = enabled;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            Visible = visible;
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = iconRes == 0 ? null : Core.Content.ContextCompat.GetDrawable(_menu?.Context, iconRes);
            return this;
        }

        public bool ExpandActionView()
        {
            if (ActionView == null || IsActionViewExpanded)
            {
                return false;
            }

            if (_expandListener != null && !_expandListener.OnMenuItemActionExpand(this))
            {
                return false;
            }

            IsActionViewExpanded = true;
            return true;
        }

        public bool CollapseActionView()
        {
            if (ActionView == null || !IsActionViewExpanded)
            {
                return false;
            }

            if (_expandListener != null && !_expandListener.OnMenuItemActionCollapse(this))
            {
                return false;
            }

            // Android's SearchView clears its query when its action view collapses.
            (ActionView as AndroidX.AppCompat.Widget.SearchView)?.SetQuery(string.Empty, false);

            IsActionViewExpanded = false;
            return true;
        }

        public override string ToString() => Title;

        internal void SetActionView(Android.Views.View view) => ActionView = view;

        internal void SetOnActionExpandListener(MenuItemCompat.IOnActionExpandListener listener) => _expandListener = listener;

        internal SubMenuBuilder AddSubMenu()
        {
            var subMenu = new SubMenuBuilder(_menu?.Context, this);
            SubMenu = subMenu;
            return subMenu;
        }
    }

    public class MenuPopupHelper : Java.Lang.Object
    {
        private readonly MenuBuilder _menu;
        private readonly Android.Views.View _anchor;
        private Android.Widget.PopupWindow.IOnDismissListener _dismissListener;

        public MenuPopupHelper(Context context, MenuBuilder menu, Android.Views.View anchorView)
        {
            _menu = menu;
            _anchor = anchorView;
        }

        public int Gravity { get; set; }

        /// <summary>
        /// Ignored in this stub; the AppCompat helper uses it to show item icons in the popup.
        /// </summary>
        public void SetForceShowIcon(bool forceShow)
        {
        }

        public void SetOnDismissListener(Android.Widget.PopupWindow.IOnDismissListener listener) => _dismissListener = listener;

        /// <summary>Shows the menu: HostUi.Popup until an item is picked or it is dismissed.</summary>
        public void Show() => new ShownPopupMenu(_menu, _anchor, () => _dismissListener?.OnDismiss()).Show();
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class PopupMenu : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly Android.Views.View _anchor;
        private readonly MenuBuilder _menu;

        public PopupMenu(Context context, Android.Views.View anchor)
        {
            _context = context;
            _anchor = anchor;
            _menu = new MenuBuilder(context);
            _menu.ItemAction = item =>
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick?.Invoke(this, args);
                return MenuItemClick != null && args.Handled;
            };
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public IMenu Menu => _menu;

        public void Inflate(int menuRes) => new MenuInflater(_context).Inflate(menuRes, _menu);

        /// <summary>Shows the menu: HostUi.Popup until an item is picked or it is dismissed.</summary>
        public void Show() => new ShownPopupMenu(_menu, _anchor, () => DismissEvent?.Invoke(this, new DismissEventArgs(this))).Show();

        public void Dismiss()
        {
            if (HostUi.Popup?.Menu == _menu)
            {
                HostUi.Popup.Dismiss();
            }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }
    }

    [Register("androidx/appcompat/widget/SwitchCompat")]
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : this(context, null)
        {
        }

        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    [Register("androidx/appcompat/widget/Toolbar")]
    public class Toolbar : Android.Views.ViewGroup
    {
        private EventHandler<NavigationClickEventArgs> _navigationClick;

        public Toolbar(Context context) : this(context, null)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Title = attrs.App("title") is string title ? ResourceRegistry.ResolveReference(title, "string") : null;
            Subtitle = attrs.App("subtitle") is string subtitle ? ResourceRegistry.ResolveReference(subtitle, "string") : null;
        }

        /// <summary>Subscribing replaces the navigation listener (as Xamarin's event does); the last removal clears it.</summary>
        public event EventHandler<NavigationClickEventArgs> NavigationClick
        {
            add
            {
                _navigationClick += value;
                NavigationListener = () => _navigationClick?.Invoke(this, new NavigationClickEventArgs());
            }

            remove
            {
                _navigationClick -= value;
                if (_navigationClick == null)
                {
                    NavigationListener = null;
                }
            }
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        /// <summary>Android's single navigation OnClickListener (set by AppCompat, the drawer toggle or NavigationClick).</summary>
        internal Action NavigationListener { get; set; }

        /// <summary>Host input: taps the navigation (up / drawer) button.</summary>
        public void SimulateNavigationClick() => NavigationListener?.Invoke();

        public class NavigationClickEventArgs : EventArgs
        {
        }
    }

    [Register("androidx/appcompat/widget/SearchView")]
    public class SearchView : LinearLayout
    {
        private readonly SearchAutoComplete _input;
        private IOnQueryTextListener _queryListener;
        private IOnCloseListener _closeListener;

        public SearchView(Context context) : this(context, null)
        {
        }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _input = new SearchAutoComplete(context, null);
            _input.TextChanged += (sender, e) => _queryListener?.OnQueryTextChange(_input.Text);
            _input.EditorAction += (sender, e) => e.Handled = _queryListener?.OnQueryTextSubmit(_input.Text) == true;
            AddView(_input);
        }

        public string QueryHint
        {
            get => _input.Hint;
            set => _input.Hint = value;
        }

        public string Query => _input.Text;

        public void SetOnQueryTextListener(IOnQueryTextListener listener) => _queryListener = listener;

        public void SetOnCloseListener(IOnCloseListener listener) => _closeListener = listener;

        /// <summary>Sets the query text (OnQueryTextChange) and, if submit, submits it (OnQueryTextSubmit).</summary>
        public void SetQuery(string query, bool submit)
        {
            _input.Text = query;
            if (submit)
            {
                _queryListener?.OnQueryTextSubmit(query ?? string.Empty);
            }
        }

        /// <summary>Host input: the close (X) button; clears the query and asks the close listener.</summary>
        public bool SimulateClose()
        {
            if (_closeListener?.OnClose() == true)
            {
                return true;
            }

            SetQuery(string.Empty, false);
            return false;
        }

        public interface IOnCloseListener : IJavaObject
        {
            bool OnClose();
        }

        public interface IOnQueryTextListener : IJavaObject
        {
            bool OnQueryTextChange(string newText);

            bool OnQueryTextSubmit(string query);
        }

        public class SearchAutoComplete : AutoCompleteTextView
        {
            public SearchAutoComplete(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>The drawer is the child that is a NavigationView (else the last child); OpenDrawer/CloseDrawers notify the listeners.</summary>
    [Register("androidx/drawerlayout/widget/DrawerLayout")]
    public class DrawerLayout : Android.Views.ViewGroup
    {
        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private bool _open;

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private Android.Views.View Drawer => Enumerable.Range(0, ChildCount).Select(GetChildAt)
            .FirstOrDefault(v => v is Google.Android.Material.Navigation.NavigationView) ?? (ChildCount > 1 ? GetChildAt(ChildCount - 1) : null);

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public void RemoveDrawerListener(IDrawerListener listener) => _listeners.Remove(listener);

        /// <summary>
        /// Ignores the gravity: this stub keeps one open flag for the whole layout, whereas
        /// DrawerLayout tracks each drawer by its edge.
        /// </summary>
        public bool IsDrawerOpen(int drawerGravity) => _open;

        public void OpenDrawer(int gravity) => SetOpen(true);

        public void CloseDrawer(int gravity) => SetOpen(false);

        public void CloseDrawers() => SetOpen(false);

        internal override bool IsChildShown(Android.Views.View child) => _open || child != Drawer;

        private void SetOpen(bool open)
        {
            if (_open == open)
            {
                return;
            }

            // Opening and closing happen at once in this stub: listeners get OnDrawerOpened or
            // OnDrawerClosed followed by idle state 0, with none of the OnDrawerSlide calls or
            // dragging and settling states that a real DrawerLayout reports.
            _open = open;
            foreach (var listener in _listeners.ToList())
            {
                if (open)
                {
                    listener.OnDrawerOpened(Drawer);
                }
                else
                {
                    listener.OnDrawerClosed(Drawer);
                }

                listener.OnDrawerStateChanged(0);
            }
        }

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(Android.Views.View drawerView);

            void OnDrawerOpened(Android.Views.View drawerView);

            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);

            void OnDrawerStateChanged(int newState);
        }
    }
}
