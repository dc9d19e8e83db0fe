/*
 * Sub-settings screen for a settings list, with a non-generic form for the base settings view
 * model. For the location entry, when the peeked sub-settings level belongs to that entry, the
 * list is built with location headers and a city section. In every other case the base header
 * logic builds it. The options menu is turned on at creation.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AlnoNo.Components.Settings;
using AlnoNo.Droid.Bindings;
using AlnoNo.Services;
using AlnoNo.ViewModels.Settings;

namespace AlnoNo.Droid.Fragments.Settings
{
    public class SubSettingsFragment : SubSettingsFragment<SettingsViewModel>
    {
        #region Constructors

        public SubSettingsFragment(BindingManager bindingManager, II18NService i18NService, IViewService viewService)
            : base(bindingManager, i18NService, viewService)
        {
        }

        #endregion
    }

    public class SubSettingsFragment<TViewModel> : SettingsFragment<TViewModel>
        where TViewModel : SettingsViewModel
    {
        private readonly BindingManager _bindingManager;

        #region Constructors

        public SubSettingsFragment(BindingManager bindingManager, II18NService i18NService, IViewService viewService)
            : this(default, bindingManager, i18NService, viewService)
        {
        }

        public SubSettingsFragment(TViewModel viewModel, BindingManager bindingManager, II18NService i18NService, IViewService viewService)
            : base(viewModel, bindingManager, i18NService, viewService)
        {
            _bindingManager = bindingManager;
        }

        #endregion

        #region Overrides of AndroidX.Fragment.App.Fragment

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
        }

        #endregion

        #region Overrides of SettingsFragment<TViewModel>

        protected override bool GetSettingsWithHeaders(IEnumerable<ISettingData> input, out IEnumerable<ISettingData> output)
        {

            // All three checks must hold: the entry is Location, a sub-settings level exists, and
            // that level's parent is this entry; otherwise the base logic is used.
            if (SettingEntry?.Id == SettingId.Location && ViewModel.SubSettings.TryPeek(out var subSettings) && subSettings.Parent == SettingEntry)
            {
                // Uses the helper on the adapter closed over the base view model, handing it this
                // ViewModel, and returns true with the built list.
                output = SettingsAdapter<SettingsViewModel>.SettingsWithLocationHeaders(ViewModel, SettingEntry, input);
                return true;
            }

            return base.GetSettingsWithHeaders(input, out output);
        }

        #endregion
    }
}
