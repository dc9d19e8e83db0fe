/*
 * Enables or disables a menu item and tints its icon gray while it is disabled.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace AlnoNo.Droid.Components
{
    public static class MenuItemExtensions
    {
        public static void SetEnabledEx(this IMenuItem menuItem, bool isEnabled)
        {
            // Nothing is done when the state is already the requested one.
            if (menuItem.IsEnabled == isEnabled) return;

            menuItem.SetEnabled(isEnabled);

            // Mutate gives this item its own drawable state, so the tint does not spread to other
            // uses of the same icon.
            Drawable icon = menuItem.Icon?.Mutate();
            if (icon != null)
            {
                // Clearing first removes the gray tint again when the item is re-enabled.
                icon.ClearColorFilter();

                if (!isEnabled)
                {
                    icon.SetColorFilter(Color.Gray, PorterDuff.Mode.SrcIn);
                }

                menuItem.SetIcon(icon);
            }
        }
    }
}
