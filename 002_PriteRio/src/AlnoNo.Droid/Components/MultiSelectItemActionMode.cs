/*
 * Callback for an AppCompat contextual action mode used during multi-selection. It inflates the
 * given menu and hides delete, share or copy according to its visibility flags. Clicks on those
 * items become Execute calls on the matching ClickableAction. When the mode closes it notifies the
 * multi-selectable owner and disposes the mode.
 */
using Android.Views;
using AndroidX.AppCompat.View;
using Java.Lang;
using ActionMode = AndroidX.AppCompat.View.ActionMode;

namespace AlnoNo.Droid.Components
{
    public class MultiSelectItemActionMode : Java.Lang.Object, ActionMode.ICallback
    {
        private readonly int _menuResourceId;
        private readonly IMultiSelectableAware _multiSelectableAware;

        public MultiSelectItemActionMode(int menuResourceId, IMultiSelectableAware multiSelectableAware)
        {
            _menuResourceId = menuResourceId;
            _multiSelectableAware = multiSelectableAware;
        }

        public ClickableAction DeleteAction { get; } = new ClickableAction();

        public ClickableAction ShareAction { get; } = new ClickableAction();

        public ClickableAction CopyAction { get; } = new ClickableAction();

        /// <summary>
        /// The visibility flags are read only in OnCreateActionMode, so they must be set before the
        /// action mode starts; OnPrepareActionMode never reapplies them.
        /// </summary>
        public bool IsDeleteActionVisible { get; set; } = true;

        public bool IsShareActionVisible { get; set; } = false;

        public bool IsCopyActionVisible { get; set; } = false;

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Resource.Id.action_trash)
            {
                DeleteAction.Execute();
                return true;
            }
            if (id == Resource.Id.action_share)
            {
                ShareAction.Execute();
                return true;
            }
            else if (id == Resource.Id.action_copy)
            {
                CopyAction.Execute();
                return true;
            }
            // Returning false reports the click as unhandled for any other item id.
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            mode.MenuInflater.Inflate(_menuResourceId, menu);

            if (!IsDeleteActionVisible)
            {
                // FindItem returns null when the menu resource lacks the id, so every action
                // hidden here must exist in that menu.
                menu.FindItem(Resource.Id.action_trash).SetVisible(false);
            }

            if (!IsShareActionVisible)
            {
                menu.FindItem(Resource.Id.action_share).SetVisible(false);
            }

            if (!IsCopyActionVisible)
            {
                menu.FindItem(Resource.Id.action_copy).SetVisible(false);
            }

            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
            _multiSelectableAware.OnMultiSelectionFinished();
            mode.Dispose();
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            // False tells the action mode the menu was not changed, so nothing is refreshed here.
            return false;
        }
    }
}
