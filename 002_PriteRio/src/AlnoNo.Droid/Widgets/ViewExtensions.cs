using AView = Android.Views.View;

namespace AlnoNo.Droid.Widgets
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Converts density-independent pixels to pixels on the screen of the view.
        /// </summary>
        public static float ConvertDpToPx(this AView view, float dp)
        {
            return dp * view.Context.Resources.DisplayMetrics.Density;
        }
    }
}
