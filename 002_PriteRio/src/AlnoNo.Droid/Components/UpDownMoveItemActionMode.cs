/*
 * Action mode callback for the up/down move mode. The mode is always allowed to start, its menu
 * items are not handled here, and on exit the owner is told that moving has finished.
 */
using AndroidX.AppCompat.View;
using Android.Views;
using ActionMode = AndroidX.AppCompat.View.ActionMode;

namespace AlnoNo.Droid.Components
{
    public class UpDownMoveItemActionMode : Java.Lang.Object, ActionMode.ICallback
    {
        private readonly IUpDownMovableAware _upDownMovableAware;

        public UpDownMoveItemActionMode(IUpDownMovableAware upDownMovableAware)
        {
            _upDownMovableAware = upDownMovableAware;
        }

        //
        //ICallback Members
        //

        public bool OnActionItemClicked(ActionMode mode, IMenuItem item) => false;

        public bool OnCreateActionMode(ActionMode mode, IMenu menu) => true;

        public void OnDestroyActionMode(ActionMode mode)
        {
            _upDownMovableAware.OnUpDownMovableFinished();
            // The mode object is disposed after the owner has been notified.
            mode.Dispose();
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu) => false;
    }
}
