/*
 * Finds the SearchAutoComplete text field inside an AppCompat SearchView by walking its view tree
 * depth first, and returns the first match or null.
 */
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using AndroidX.AppCompat.Widget;

namespace AlnoNo.Droid.Widgets
{
    public static class SearchViewExtensions
    {
        public static SearchView.SearchAutoComplete FindAutoCompleteView(this SearchView searchView)
        {
            return FindAutoCompleteView((AViewGroup)searchView);
        }

        private static SearchView.SearchAutoComplete FindAutoCompleteView(AViewGroup viewGroup)
        {
            for (var index = 0; index < viewGroup.ChildCount; index++)
            {
                var child = viewGroup.GetChildAt(index);
                // A child group is searched in full before the next sibling; only views that are
                // not groups are tested for being a SearchAutoComplete.
                if (child is AViewGroup subViewGroup)
                {
                    var autoCompleteView = FindAutoCompleteView(subViewGroup);
                    if (autoCompleteView != null)
                        return autoCompleteView;
                }
                else if (child is SearchView.SearchAutoComplete autoCompleteView)
                {
                    return autoCompleteView;
                }
            }

            return null;
        }
    }
}
