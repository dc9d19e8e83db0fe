using Android.Content;
using AlnoNo.Services;

namespace AlnoNo.Droid.Activities
{
    public partial class MainActivity
    {
        /// <summary>
        /// Follows the navigation another activity asks for: after an import, the projects are shown.
        /// </summary>
        private void NavigateIntent(Intent intent)
        {
            // A null intent or a missing extra reads as -1; only MainStart leads anywhere.
            var navigationId = intent?.GetIntExtra("NavigationId", -1) ?? -1;
            if (navigationId == (int)NavigationId.MainStart)
            {
                NavigateTo(_navigationView.Menu.FindItem(Resource.Id.MenuProjects));
            }
        }
    }
}
