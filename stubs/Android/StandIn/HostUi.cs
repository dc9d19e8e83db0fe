// Stand-in for the Android API (not drawn): what the app shows besides its activities' views, recorded
// for the host to print and answer.
//   Dialogs        the dialogs showing, topmost last. A dialog's views are in Window.DecorView (tap them);
//                  AlertDialog also has Title/Message/Items, GetButton(which) and ChooseItem(index); Cancel() is back.
//   Toasts         every toast shown, in order; TakeNewToasts() returns those not taken yet. Toast.Text is its text.
//   Popup          the popup menu showing (PopupMenu.Show or MenuPopupHelper.Show), or null: Items, Pick(id), Dismiss().
//   ActionMode     the contextual action mode started with StartSupportActionMode, or null: Title, Menu,
//                  SimulateItemClick(item), Finish().
//   StartedIntents every intent passed to StartActivity/StartActivityIfNeeded (explicit ones are also launched);
//                  a share is an ActionChooser intent whose Extras hold ExtraIntent (ActionSend/-Multiple, ExtraStream).
//   Warnings       layout problems met while inflating (unknown view classes ...).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;

namespace Android.StandIn
{
    public static class HostUi
    {
        private static readonly List<Dialog> _dialogs = new List<Dialog>();
        private static readonly List<Toast> _toasts = new List<Toast>();
        private static readonly List<Intent> _intents = new List<Intent>();
        private static readonly List<string> _warnings = new List<string>();
        private static int _toastsTaken;
        private static int _intentsTaken;

        public static IReadOnlyList<Dialog> Dialogs => _dialogs.ToList();

        public static Dialog TopDialog => _dialogs.LastOrDefault();

        public static IReadOnlyList<Toast> Toasts
        {
            get
            {
                lock (_toasts)
                {
                    return _toasts.ToList();
                }
            }
        }

        public static ShownPopupMenu Popup { get; internal set; }

        public static AndroidX.AppCompat.View.ActionMode ActionMode { get; internal set; }

        public static IReadOnlyList<Intent> StartedIntents
        {
            get
            {
                lock (_intents)
                {
                    return _intents.ToList();
                }
            }
        }

        public static IReadOnlyList<string> Warnings => _warnings.ToList();

        public static IReadOnlyList<Toast> TakeNewToasts()
        {
            lock (_toasts)
            {
                var result = _toasts.Skip(_toastsTaken).ToList();
                _toastsTaken = _toasts.Count;
                return result;
            }
        }

        public static IReadOnlyList<Intent> TakeNewIntents()
        {
            lock (_intents)
            {
                var result = _intents.Skip(_intentsTaken).ToList();
                _intentsTaken = _intents.Count;
                return result;
            }
        }

        internal static void AddDialog(Dialog dialog) => _dialogs.Add(dialog);

        internal static void RemoveDialog(Dialog dialog) => _dialogs.Remove(dialog);

        internal static void AddToast(Toast toast)
        {
            lock (_toasts)
            {
                _toasts.Add(toast);
            }
        }

        internal static void AddIntent(Intent intent)
        {
            lock (_intents)
            {
                _intents.Add(intent);
            }
        }

        internal static void Warn(string warning)
        {
            if (!_warnings.Contains(warning))
            {
                _warnings.Add(warning);
            }
        }
    }

    /// <summary>A popup menu that is showing; Pick runs the item as a tap would, then the popup closes.</summary>
    public sealed class ShownPopupMenu
    {
        private readonly Action _onDismiss;

        internal ShownPopupMenu(MenuBuilder menu, View anchor, Action onDismiss)
        {
            Menu = menu;
            Anchor = anchor;
            _onDismiss = onDismiss;
        }

        public IMenu Menu { get; }

        public View Anchor { get; }

        public IReadOnlyList<IMenuItem> Items => ((MenuBuilder)Menu).Items.Where(i => i.IsVisible).ToList();

        public bool Pick(int itemId)
        {
            var item = Menu.FindItem(itemId) ?? throw new ArgumentException($"No item {itemId} in the popup menu");
            return Pick(item);
        }

        public bool Pick(IMenuItem item)
        {
            if (!item.IsVisible || !item.IsEnabled)
            {
                return false;
            }

            var handled = ((MenuBuilder)Menu).PerformItemAction(item);
            Dismiss();
            return handled;
        }

        public void Dismiss()
        {
            if (HostUi.Popup == this)
            {
                HostUi.Popup = null;
                _onDismiss?.Invoke();
            }
        }

        internal void Show()
        {
            HostUi.Popup?.Dismiss();
            HostUi.Popup = this;
        }
    }
}
