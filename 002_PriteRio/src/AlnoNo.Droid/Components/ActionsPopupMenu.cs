/*
 * Wraps an AppCompat PopupMenu that is inflated from a menu resource. It is shown through
 * MenuPopupHelper so item icons appear. Item clicks are reported as the item id through
 * ItemClicked, and closing is reported through Dismissed.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;
using AndroidX.AppCompat.Widget;
using System;
using PopupMenu = AndroidX.AppCompat.Widget.PopupMenu;

namespace AlnoNo.Droid.Components
{
    /// <summary>
    /// 本クラスは PopupMenu と異なり、アイコンを表示することができます。
    /// </summary>
    public class ActionsPopupMenu : Java.Lang.Object, PopupWindow.IOnDismissListener
    {
        private readonly PopupMenu _popupMenu;

        private readonly Context _context;
        private readonly View _anchorView;

        public ActionsPopupMenu(Context context, View anchor, int resId)
        {
            _anchorView = anchor;
            // The popup is built on an AppCompat light-themed context, whatever theme the caller's
            // context has.
            _context = new ContextThemeWrapper(context, Resource.Style.Theme_AppCompat_Light);
            _popupMenu = new PopupMenu(_context, _anchorView);
            _popupMenu.MenuItemClick += OnMenuItemClick;

            Inflate(resId);
        }

        //
        //Events
        //
        public event EventHandler Dismissed;
        public event EventHandler<int> ItemClicked;

        //
        //Methods
        //

        public IMenuItem GetMenuItem(int id) => _popupMenu.Menu.FindItem(id);

        //
        //Private Methods
        //

        private void Inflate(int resId)
        {
            _popupMenu.Inflate(resId);
        }

        public void Show()
        {
            // A new helper is made on each Show. The cast requires the menu to be a MenuBuilder.
            // Icons are forced on and the popup is aligned to the anchor's end.
            var helper = new MenuPopupHelper(_context, (MenuBuilder)_popupMenu.Menu, _anchorView);
            helper.SetForceShowIcon(true);
            helper.Gravity = (int)GravityFlags.End;
            helper.SetOnDismissListener(this);
            helper.Show();
        }

        private void OnMenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            ItemClicked?.Invoke(this, e.Item.ItemId);
        }

        //
        //IOnDismissListener Members
        //

        void PopupWindow.IOnDismissListener.OnDismiss()
        {
            // After the first dismissal, clicks no longer raise ItemClicked, even if Show is
            // called again.
            _popupMenu.MenuItemClick -= OnMenuItemClick;
            Dismissed?.Invoke(this, EventArgs.Empty);
        }
    }
}
