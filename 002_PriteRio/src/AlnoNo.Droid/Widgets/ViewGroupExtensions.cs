/*
 * Extension methods that return a ViewGroup's first or last child, or null when it has no
 * children.
 */
using AViewGroup = Android.Views.ViewGroup;
using AView = Android.Views.View;

namespace AlnoNo.Droid.Widgets
{
    public static class ViewGroupExtensions
    {
        public static AView FirstChild(this AViewGroup viewGroup)
        {
            var count = viewGroup.ChildCount;
            if (count <= 0)
                return null;
            return viewGroup.GetChildAt(0);
        }

        public static AView LastChild(this AViewGroup viewGroup)
        {
            var count = viewGroup.ChildCount;
            if (count <= 0)
                return null;
            // Example: with three children this returns GetChildAt(2).
            return viewGroup.GetChildAt(count - 1);
        }

    }
}
