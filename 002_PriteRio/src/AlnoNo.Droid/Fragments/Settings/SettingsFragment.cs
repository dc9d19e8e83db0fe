/*
 * Shows settings in a RecyclerView, both for the top level and for nested sub-settings pages that
 * reuse this class and share one view model. The view model's SubSettings stack decides the page:
 * when it is empty the top-level Settings are listed, otherwise the Children of the topmost item
 * are listed and that item's Parent supplies the title and subtitle. A tapped item goes through a
 * fixed chain: the view holder handles it itself, a city is applied to the location entry, a value
 * or date picker opens, or a new sub page is pushed. Changes are saved through
 * SettingsChangedCommand when a sub page returns and when the view is destroyed.
 */
using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Components.Settings.Types;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels;
using AlnoNo.ViewModels.Settings;
using System.Linq;
using System.Threading.Tasks;

namespace AlnoNo.Droid.Fragments.Settings
{
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using AndroidX.RecyclerView.Widget;
    using Bindings;
    using Components;
    using Google.Android.Material.FloatingActionButton;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using AndroidX.Fragment.App;

    public class SettingsFragment<TViewModel> : FragmentBase<TViewModel>
        where TViewModel : SettingsViewModel
    {
        private readonly BindingManager _bindingManager;
        private readonly II18NService _i18NService;
        private readonly IViewService _viewService;

        /// <summary>
        /// First page of a chain of settings pages. Sub pages receive it through SetRootFragment so
        /// that closing its Uid returns to the main settings. It stays null on a page that was
        /// never given one.
        /// </summary>
        protected FragmentBase _rootFragment;
        private RecyclerView _recyclerView;
        private SettingsAdapter<TViewModel> _adapter;
        private FloatingActionButton _fab;

        public SettingsFragment(TViewModel viewModel, BindingManager bindingManager, II18NService i18NService, IViewService viewService)
            : base(viewModel, Resource.Layout.Settings)
        {
            this._bindingManager = bindingManager;
            this._i18NService = i18NService;
            this._viewService = viewService;
        }

        public void SetRootFragment(FragmentBase rootFragment)
        {
            this._rootFragment = rootFragment;
        }
        
        /// <summary>
        /// When a sub page is open, the title is the name of the topmost stack item's parent entry.
        /// Otherwise it falls back to the base title.
        /// </summary>
        public override string Title
        {
            get
            {
                if (this.ViewModel.SubSettings.TryPeek(out var lastSetting) && lastSetting.Parent is SettingEntry settingEntry)
                {
                    return settingEntry.Name;
                }

                return base.Title;
            }
        }

        /// <summary>
        /// Shows the expert or simple mode label from the parent entry's IsAdvanced flag, using the
        /// same stack lookup as Title.
        /// </summary>
        public override string SubTitle
        {
            get
            {
                if (this.ViewModel.SubSettings.TryPeek(out var lastSetting) && lastSetting.Parent is SettingEntry settingEntry)
                {
                    if (settingEntry.IsAdvanced)
                    {
                        return this.GetFormat(Resource.String.TitleExpertMode);
                    }
                    else
                    {
                        return this.GetFormat(Resource.String.TitleSimpleMode);
                    }
                }

                return base.SubTitle;
            }
        }

        /// <summary>
        /// Entry this page was opened for. It shows the location button only for the Location
        /// entry, receives picked cities, and is applied when the view is destroyed.
        /// </summary>
        public SettingEntry SettingEntry { get; set; }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The adapter only exists once a view was created, so a fragment destroyed before that
            // has nothing to unsubscribe.
            if (this._adapter != null)
            {
                this._adapter.ItemSelected -= this.OnItemSelected;
            }

            this._rootFragment = null;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A new adapter is built for every created view and subscribed to ItemSelected;
            // OnDestroy unsubscribes it.
            this._adapter = new SettingsAdapter<TViewModel>(this.ViewModel);
            this._adapter.ItemSelected += this.OnItemSelected;

            this._recyclerView = view.FindViewById<RecyclerView>(Resource.Id.SettingsRecyclerView);
            this._fab = view.FindViewById<FloatingActionButton>(Resource.Id.fab);
            
            // Any page whose entry is not Location, including a page with no entry, hides the
            // button and removes the list padding.
            if (this.SettingEntry?.Id != SettingId.Location)
            {
                this._fab.Hide();
                this._recyclerView.SetPadding(0, 0, 0, 0);
            }
            else
            {
                this._bindingManager.AddBinding(this._fab, new Command(this.OnFindLocation));
            }

            this.SetAdapter(initial: true);
        }

        /// <summary>
        /// The initial call comes from OnViewCreated and adds decorations, the post action and the
        /// event bindings once. Later calls come from OnCustomLocationRemoved and only rebind the
        /// list items, so none of those one-time registrations are duplicated.
        /// </summary>
        private void SetAdapter(bool initial)
        {
            // A decoration is built on every call, but it is only added to the list on the initial
            // call; afterwards only its DividerHeight is used to match the sticky header spacing.
            var itemDecoration = new Components.CustomDividerItemDecoration(this.Context) { IncludeLastItem = true };

            if (initial)
            {
                this._recyclerView.AddItemDecoration(itemDecoration);

                this.ViewModel.DeleteCustomCityCommand.AddPostAction(this.OnCustomLocationRemoved);
            }

            IEnumerable<ISettingData> configuration;

            // An empty stack means this is the top-level page.
            if (!this.ViewModel.SubSettings.TryPeek(out var subSetting))
            {
                IEnumerable<ISettingData> settingsHeaders;
                
                // The sticky header decoration is added only when headers are actually inserted.
                if (this.GetSettingsWithHeaders(this.ViewModel.Settings, out settingsHeaders))
                {
                    if (initial)
                    {
                        this._recyclerView.AddItemDecoration(new StickyHeaderDecoration(this._adapter, itemDecoration.DividerHeight));
                    }

                    configuration = settingsHeaders;
                }
                else
                {
                    configuration = this.ViewModel.Settings;
                }

                // These bindings refresh the adapter when expert mode, location or astro settings
                // change, because those changes alter what the top-level rows show.
                if (initial)
                {
                    this._bindingManager.AddBinding(new ExpertModeChangedEventBinding(this.ViewModel.Settings, this.OnExpertModeChanged));
                    this._bindingManager.AddBinding(new LocationChangedEventBinding(this.ViewModel.Settings, this.OnLocationChanged));
                    this._bindingManager.AddBinding(new AstroChangedEventBinding(this.ViewModel.Settings, this.OnAstroChanged));
                }
            }
            else
            {
                // On a sub page only direct children are shown; the value-change bindings below
                // only look at this level.
                configuration = subSetting.Children;

                if (initial)
                {
                    this.BindSettingChanged(configuration, SettingId.HolidayMode, this.OnHolidayModeChanged);
                    this.BindSettingChanged(configuration, SettingId.Sunset, this.OnSunsetSunriseValueChanged);
                    this.BindSettingChanged(configuration, SettingId.Sunrise, this.OnSunsetSunriseValueChanged);
                    this.BindSettingChanged(configuration, SettingId.CyclicSwitchingMode, this.OnCyclicSwitchingValueChanged);
                }

                IEnumerable<ISettingData> settingsHeaders;
                if (this.GetSettingsWithHeaders(configuration, out settingsHeaders))
                {
                    if (initial)
                    {
                        this._recyclerView.AddItemDecoration(new StickyHeaderDecoration(this._adapter, itemDecoration.DividerHeight));
                    }

                    configuration = settingsHeaders;
                }
            }

            if (initial)
            {
                this._recyclerView.SetLayoutManager(new LinearLayoutManager(this.Context));
                this._recyclerView.SetAdapter(this._adapter);
            }

            // On a rebind the old item bindings are cleared before AddItemsBinding, so the list is
            // not bound twice.
            if (!initial)
            {
                // clean up and rebind current sub settings data
                this._bindingManager.RemoveAllBindings(this._bindingManager);
            }

            this._bindingManager.AddItemsBinding(this._recyclerView, configuration);
        }

        /// <summary>
        /// Binds every setting with the given id; duplicates each get their own binding, and no
        /// match adds nothing.
        /// </summary>
        private void BindSettingChanged(IEnumerable<ISettingData> settings, SettingId settingId, Action<ISettingData> action)
        {
            var elements = settings.Where(x => x.Id == settingId);

            foreach (var element in elements)
            {
                this._bindingManager.AddBinding(new SettingValueChangedEventBinding(element, action));
            }
        }

        /// <summary>
        /// Returns true with a list that includes advanced headers when the view model asks for
        /// headers; otherwise output is the unchanged input and the result is false. Subclasses may
        /// override it.
        /// </summary>
        protected virtual bool GetSettingsWithHeaders(IEnumerable<ISettingData> input, out IEnumerable<ISettingData> output)
        {
            output = input;

            if (this.ViewModel.IsShowHeaders)
            {
                output = SettingsAdapter<TViewModel>.SettingsWithAdvancedHeaders(input);
                return true;
            }

            return false;
        }

        public override void OnDestroyView()
        {
            this.SettingEntry?.Apply();
            this.SaveSettings();

            // The post action is added on each initial SetAdapter, so it is cleared here; without
            // this, a recreated view would register OnCustomLocationRemoved again.
            this.ViewModel.DeleteCustomCityCommand.ClearPostActions();
            this._bindingManager.RemoveAllBindings();

            base.OnDestroyView();
        }

        private void OnFindLocation()
        {
            this.NavigationService.NavigateTo<SettingsFindLocationFragment>(
                NavigationId.FindLocation,
                (view) =>
                {
                    // Before the search page opens, it gets its own Uid and any previously
                    // accepted city and old results are reset.
                    view.ViewModel.NavigationUid = view.Uid;
                    view.ViewModel.CityAccepted.SetValue(null);
                    view.ViewModel.CityResults.Clear();
                },
                view =>
                {
                    // Runs when the search page returns. The delayed close is continued on the
                    // synchronization context current at that point, so the navigation call
                    // happens on that thread.
                    var cityAccepted = view.ViewModel.CityAccepted;

                    if (!cityAccepted.IsDefaultValue && this.SettingEntry is SettingEntry<City> locationEntry)
                    {
                        // save new found location
                        locationEntry.SetValue(cityAccepted);

                        // give db some time to save
                        Task.Delay(250).ContinueWith(task =>
                        {
                            // remove sub setting page and return to main settings
                            this.NavigationService.Close(this._rootFragment.Uid);
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });
        }

        /// <summary>
        /// A missing IsEnabled delegate counts as enabled. Items that are not changeable in the
        /// current mode show a toast instead of acting. Selections from senders that are not a
        /// SettingViewHolder are ignored.
        /// </summary>
        private void OnItemSelected(object sender, ISettingData e)
        {
            if (e.IsEnabled != null && !e.IsEnabled.Invoke())
            {
                return;
            }

            if (e.IsChangeable(this.ViewModel.Settings.IsExpertMode))
            {
                if (sender is SettingViewHolder viewHolder)
                {
                    if (viewHolder.CanHandleSelection)
                    {
                        viewHolder.HandleSelection();
                    }
                    else
                    {
                        // Each step returns true once it has consumed the selection, so only the
                        // first matching step runs.
                        var selected = this.ApplySelection(e);

                        if (!selected)
                        {
                            selected = this.SelectSelection(e);
                        }

                        if (!selected)
                        {
                            this.NavigateSelection(e);
                        }
                    }
                }
            }
            else
            {
                this.ShowOnlyAvailableInExpertModeMessage(e.Name);
            }
        }

        /// <summary>
        /// The format string receives the setting's name as its only argument.
        /// </summary>
        private void ShowOnlyAvailableInExpertModeMessage(string name)
        {
            var format = this.Context.GetFormat(Resource.String.MessageExpertModeSettingsOnly);
            var message = Android.Widget.Toast.MakeText(this.Context, string.Format(format, name), ToastLength.Short);
            message.Show();
        }

        /// <summary>
        /// Every city item counts as handled, even on a page whose entry is not a City entry; there
        /// it is swallowed without change. On a location page the city is stored and the whole
        /// chain is closed via the root fragment.
        /// </summary>
        private bool ApplySelection(ISettingData settingData)
        {
            if (settingData is SettingData<City> city)
            {
                // location
                if (this.SettingEntry is not SettingEntry<City> locationEntry)
                {
                    return true;
                }

                locationEntry.SetValue(city);

                this.NavigationService.Close(this._rootFragment.Uid);

                // fragment is calling the settings changed command
                // because the viewmodel will be closed and disposed
                // so the changed settings can still be processed directly
                // in the viewmodel

                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks the dialog from SelectType. The pickers are started without awaiting, so true is
        /// returned as soon as the dialog is requested. Only the sunset/sunrise date picker
        /// receives the current entry; the plain date picker gets null.
        /// </summary>
        private bool SelectSelection(ISettingData settingData)
        {
            if (settingData.SelectType == SelectType.SelectValue)
            {
                var settingsPickerViewModelProvider = new SettingsPickerViewModelProvider(this._i18NService, this._viewService);
                var valuePickerViewModel = settingsPickerViewModelProvider.GetViewModel(this.ViewModel.Settings, settingData, this.SettingEntry);
                this._viewService.PickValueAsync(valuePickerViewModel);

                return true;
            }

            if (settingData.SelectType == SelectType.SelectDate)
            {
                var dateSettingsPickerViewModelProvider = new SettingsDatePickerViewModelProvider();
                var datePickerViewModel = dateSettingsPickerViewModelProvider.GetViewModel(settingData, this.ViewModel.IsExpertMode, null);
                this._viewService.PickDateAsync(datePickerViewModel);

                return true;
            }

            if (settingData.SelectType == SelectType.SelectSunsetSunriseDate)
            {
                var dateSettingsPickerViewModelProvider = new SettingsDatePickerViewModelProvider();
                var datePickerViewModel = dateSettingsPickerViewModelProvider.GetViewModel(settingData, this.ViewModel.IsExpertMode, this.SettingEntry);
                this._viewService.PickDateAsync(datePickerViewModel);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the command only when something changed and then clears the flag, so repeated calls
        /// do not save twice. The flag is cleared even when no command is set.
        /// </summary>
        public void SaveSettings()
        {
            if (this.ViewModel.Settings.HasChanged)
            {
                this.ViewModel.SettingsChangedCommand?.Execute();
                this.ViewModel.Settings.HasChanged = false;
            }
        }

        private void NavigateSelection(ISettingData settingData)
        {
            var subSetting = this.ViewModel.GetSubSettings(settingData);

            // The item is pushed before navigating so the new page's Title and SetAdapter find it
            // on top of the stack. For example, tapping entry A and then item B inside it leaves
            // the stack as [A, B].
            this.ViewModel.SubSettings.Push(subSetting);

            this.NavigationService.NavigateTo<SubSettingsFragment>(
                NavigationId.Settings,
                (view) =>
                {
                    // The sub page shares this view model, and with it the SubSettings stack.
                    view.ViewModel = this.ViewModel;
                    // The root is passed on unchanged, so every nested page closes back to the
                    // first page.
                    view.SetRootFragment(this._rootFragment ?? this);
                    // A tapped SettingEntry becomes the new page's entry; any other item keeps the
                    // current entry, so in the [A, B] example the page for B still uses entry A.
                    view.SettingEntry = settingData as SettingEntry ?? this.SettingEntry;
                },
                (subSettingsFragment) =>
                {
                    // Popping on return restores the stack this page was built from, then pending
                    // changes are saved.
                    this.ViewModel.SubSettings.Pop();
                    this.SaveSettings();
                });
        }

        private void OnExpertModeChanged(bool isExpertMode)
        {
            this._adapter.Refresh(false);
        }

        private void OnLocationChanged(City city)
        {
            this._adapter.Refresh(false);
        }

        private void OnAstroChanged(AstroSetting astro)
        {
            this._adapter.Refresh(false);
        }

        /// <summary>
        /// Deleting a custom city changes the item list, so the items are rebound rather than just
        /// refreshed.
        /// </summary>
        private void OnCustomLocationRemoved()
        {
            this.SetAdapter(initial: false);
        }

        private void OnHolidayModeChanged(ISettingData sender)
        {
            this._adapter.Refresh(false);
        }

        /// <summary>
        /// Sunset and sunrise changes are applied to the page's entry before the rows are redrawn.
        /// </summary>
        private void OnSunsetSunriseValueChanged(ISettingData sender)
        {
            this.SettingEntry.Apply();

            this._adapter.Refresh(false);
        }

        /// <summary>
        /// Cyclic switching changes are handled the same way: the entry is applied before the
        /// refresh.
        /// </summary>
        private void OnCyclicSwitchingValueChanged(ISettingData sender)
        {
            this.SettingEntry.Apply();

            this._adapter.Refresh(false);
        }
    }
}
