/*
 * Shows the app settings through the shared settings fragment, adding only a title fallback.
 */
using AlnoNo.Droid.Bindings;
using AlnoNo.Droid.Fragments.Settings;
using AlnoNo.Services;
using AlnoNo.ViewModels.Other;

namespace AlnoNo.Droid.Fragments.Other
{
    public class AppSettingsFragment : SettingsFragment<AppSettingsViewModel>
    {
        public AppSettingsFragment(AppSettingsViewModel viewModel, BindingManager bindingManager,
            II18NService i18NService, IViewService viewService)
            : base(viewModel, bindingManager, i18NService, viewService)
        {
        }

        /// <summary>
        /// A title from the base settings fragment wins. Only when it is null does the fixed app
        /// settings string apply.
        /// </summary>
        public override string Title => base.Title ?? this.GetFormat(Resource.String.app_settings);
    }
}
