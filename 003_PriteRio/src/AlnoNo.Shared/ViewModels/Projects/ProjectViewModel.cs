/*
 * Backs a project screen that lists each clock channel's weekly, calendar and exception switching
 * programs, and writes every edit back into the project's `DranebexModel` before saving it through
 * `ProjectManager`. `Update` must run first: it loads the project, pads or trims the channel list
 * to the clock's channel count, and rebuilds the per-channel lists that the UI binds to. Those
 * lists run in parallel by channel index. Commands for new, edit, copy, paste, delete and reorder
 * then change the displayed items and the underlying `ProgramsModel` lists together, keeping each
 * header's program count in step. Two layouts are supported: headers mixed into one flat list, or
 * one grouped item per program type with the headers held separately.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlnoNo.Bindings;
using AlnoNo.Components;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Logging;
using AlnoNo.Database.Entities;
using AlnoNo.Services;
using AlnoNo.Services.View;
using AlnoNo.ViewModels.Devices;
using AlnoNo.ViewModels.Settings;
using AlnoNo.Views;

namespace AlnoNo.ViewModels.Projects
{
    public class ProjectViewModel : SettingsViewModel
    {
        /// <summary>
        /// Chooses the layout for every channel. When true, each header `ProgramItem` sits in the
        /// channel list just ahead of its programs. When false, the channel list holds one grouped
        /// item per program type, and the headers go into `ChannelsHeaders`.
        /// </summary>
        private readonly bool _isAddHeadersToList;

        private readonly INavigationService _navigationService;
        private readonly ICityAndCountryService _cityAndCountryService;
        private readonly IProgramsClipboardService _programsClipboardService;
        private readonly ISettingsService _settingsService;
        private readonly II18NService _i18NService;
        private readonly IViewService _viewService;
        private readonly ILogger _logger;
        private readonly SettingsBuilder _settingsBuilder;
        private readonly ProjectManager _projectManager;
        private readonly ProgramValidator _programValidator;
        /// <summary>
        /// Cache for `Settings`. It is built lazily from the current clock and project settings,
        /// and reset to null by `Update` so the next read rebuilds it.
        /// </summary>
        private SettingEntries _settings;

        /// <summary>
        /// One entry per channel, indexed by channel number. Each value is the
        /// `ObservableRangeCollection` built by `CreateChannelProgramsTab`, and several handlers
        /// cast it back to a list type.
        /// </summary>
        public List<ObservableObject<IEnumerable<ProgramItem>>> ChannelsPrograms { get; } = new List<ObservableObject<IEnumerable<ProgramItem>>>();
        /// <summary>
        /// Filled only in grouped mode (`_isAddHeadersToList` false), one header list per channel.
        /// It stays empty in flat mode, so indexing it there would throw.
        /// </summary>
        public List<IList<ProgramItem>> ChannelsHeaders { get; } = new List<IList<ProgramItem>>();
        /// <summary>
        /// Per-channel selection lists. `OnCancelMultiSelectableMode` clears them when that channel
        /// leaves multi-select mode.
        /// </summary>
        public List<ObservableCollection<ProgramItem>> ChannelsSelectedPrograms { get; } = new List<ObservableCollection<ProgramItem>>();
        /// <summary>
        /// Per-channel flags. Their listeners make multi-select and move mode mutually exclusive,
        /// and `OnProgramSelected` reads them to decide whether a tap opens the editor.
        /// </summary>
        public List<ObservableObject<bool>> IsMultiSelectableModes { get; } = new List<ObservableObject<bool>>();
        public List<ObservableObject<bool>> IsUpDownMovableModes { get; } = new List<ObservableObject<bool>>();

        /// <summary>
        /// Wires every command to its handler. Handlers run only when a command executes, by which
        /// point the public constructor has assigned the service fields they use.
        /// </summary>
        private ProjectViewModel(ICityAndCountryService cityAndCountryService, II18NService i18NService) : base(cityAndCountryService, i18NService)
        {
            NewWeekProgramCommand      = new Command<int>(OnNewWeekProgram);
            NewCalendarProgramCommand  = new Command<int>(OnNewCalendarProgram);
            NewExceptionProgramCommand = new Command<int>(OnNewExceptionProgram);

            AcceptCommand        = new Command<ProgramModel>(OnAccept);
            CopyProgramsCommand  = new Command<ChannelProgramItems>(OnCopyPrograms);
            DeleteProgramsCommand = new Command<ChannelProgramItems>(OnDeletePrograms);
            // Paste is the only command with a can-execute check. `OnCopyPrograms` calls
            // `ChangeCanExecute` after filling the clipboard so the paste action becomes enabled.
            PasteProgramsCommand = new Command<int>(OnPastePrograms, CanPastePrograms);
            SettingsChangedCommand = new Command(OnSettingsChanged);
            UploadCommand          = new Command(OnUpload);

            ConfirmProgramsOrder = new Command<int>(OnConfirmProgramsOrder);
        }

        public ProjectViewModel(
            INavigationService navigationService,
            ICityAndCountryService cityAndCountryService,
            IProgramsClipboardService programsClipboardService,
            ISettingsService settingsService,
            II18NService i18NService,
            IViewService viewService,
            ILogManager logManager,
            SettingsBuilder settingsBuilder,
            ProjectManager projectManager,
            ProgramValidator programValidator,
            bool isAddHeadersToList) : this(cityAndCountryService, i18NService)
        {
            // The logger feeds the `Timing` scopes used around create, update, save, remove,
            // delete and paste.
            _logger                   = logManager.GetLog();
            _cityAndCountryService    = cityAndCountryService;
            _programsClipboardService = programsClipboardService;
            _navigationService        = navigationService;
            _settingsService          = settingsService;
            _i18NService              = i18NService;
            _viewService              = viewService;
            _settingsBuilder          = settingsBuilder;
            _projectManager           = projectManager;
            _programValidator         = programValidator;
            _isAddHeadersToList       = isAddHeadersToList;
        }

        public bool IsAddHeadersToList => _isAddHeadersToList;

        public bool IsAccepted { get; set; }

        public override bool IsExpertMode => Settings.IsExpertMode;

        public override bool IsShowHeaders => true;

        public DranebexModel Arp { get; private set; }

        public ProjectEntity Project { get; private set; }

        /// <summary>
        /// Reads through `Arp`, so it throws if accessed before `Update` has supplied a model.
        /// </summary>
        public SettingsModel ProjectSettings => Arp.File.Settings;

        public Core.Arp.ClockSettings ClockSettings { get; private set; }

        public Command<ProgramModel> AcceptCommand { get; }

        public Command<ChannelProgramItems> CopyProgramsCommand { get; }

        public Command<ChannelProgramItems> DeleteProgramsCommand { get; }

        public Command<int> PasteProgramsCommand { get; }
        public Command<int> NewWeekProgramCommand { get; }

        public Command<int> NewCalendarProgramCommand { get; }

        public Command<int> NewExceptionProgramCommand { get; }

        public Command<int> ConfirmProgramsOrder { get; }

        public Command UploadCommand { get; }

        public Guid NavigationUid { get; set; }

        public override SettingEntries Settings
        {
            // Builds on first read after construction or after each `Update`. Callers therefore
            // see settings for the clock and project most recently loaded.
            get 
            {
                if (_settings == null)
                {
                    _settings = _settingsBuilder.Build(ClockSettings, ProjectSettings);
                }

                return _settings; 
            }
            protected set => _settings = value;
        }

        public override Core.Xml.Models.City DefaultLocation
        {
            // Prefers the city stored in the project settings, and otherwise asks the city service
            // to derive one from those settings. The setter writes into the project's settings, so
            // the value is saved with the next project save.
            get => ProjectSettings.LocationCity ?? _cityAndCountryService.GetCityFromSettings(ProjectSettings);
            protected set => ProjectSettings.LocationCity = value;
        }

        /// <summary>
        /// Replaces the loaded project and rebuilds all per-channel state from scratch. Both
        /// arguments are required, and the lists are cleared before rebuilding so no entries from
        /// the previous project survive.
        /// </summary>
        public void Update(ProjectEntity project, DranebexModel arp)
        {
            Project       = project ?? throw new ArgumentNullException(nameof(project));
            Arp           = arp     ?? throw new ArgumentNullException(nameof(arp));
            ClockSettings = Arp.ClockSettings;
            // Setting null clears the cached `Settings`, forcing a rebuild against the new
            // `ClockSettings` and `ProjectSettings` on next access.
            Settings      = null;

            ChannelsHeaders.Clear();
            ChannelsPrograms.Clear();
            ChannelsSelectedPrograms.Clear();
            IsMultiSelectableModes.Clear();
            IsUpDownMovableModes.Clear();

            // Forces the file's channel list to exactly the clock's channel count, which changes
            // the model itself. For example, a clock with 2 channels and a file with 4 drops
            // channels 3 and 4. A file with 1 gains one empty `ChannelModel`.
            var channelCount = ClockSettings.ClockChannelCount;
            var channels     = Arp.File.Channels.Channels;
            while (channels.Count < channelCount)
            {
                channels.Add(new ChannelModel());
            }
            while (channels.Count > channelCount)
            {
                channels.RemoveAt(channels.Count - 1);
            }

            for (int channelIdx = 0; channelIdx < channelCount; channelIdx++)
            {
                // Both branches add exactly one tab per channel, keeping `ChannelsPrograms`
                // index-aligned with the channel list. The grouped branch also collects that
                // channel's headers into `ChannelsHeaders` at the same index.
                if (_isAddHeadersToList)
                {
                    var tab = CreateChannelProgramsTab(channels, channelIdx);
                    ChannelsPrograms.Add(tab);
                }
                else
                {
                    var headers = new List<ProgramItem>();
                    var tab     = CreateChannelProgramsTab(channels, channelIdx, headers);
                    ChannelsPrograms.Add(tab);
                    ChannelsHeaders.Add(headers);
                }

                ChannelsSelectedPrograms.Add(new ObservableCollection<ProgramItem>());

                // The loop index is passed as listener state, so each callback acts on its own
                // channel rather than on a captured loop variable.
                var isMultiSelectableMode = new ObservableObject<bool>(false);
                isMultiSelectableMode.AddValueChangeListener((v, channelIndex) =>
                {
                    // Turning a mode on switches the other mode off for every channel. Turning
                    // multi-select off also clears that channel's selection.
                    if (v) OnStartMultiSelectableMode(channelIndex);
                    else OnCancelMultiSelectableMode(channelIndex);
                }, channelIdx);
                IsMultiSelectableModes.Add(isMultiSelectableMode);

                var isUpDownMode = new ObservableObject<bool>(false);
                isUpDownMode.AddValueChangeListener((v, channelIndex) =>
                {
                    if (v) OnStartMoveUpDownMode(channelIndex);
                    else OnCancelMoveUpDownMode(channelIndex);
                }, channelIdx);
                IsUpDownMovableModes.Add(isUpDownMode);
            }
        }

        /// <summary>
        /// Builds the observable list for one channel from the model's program groups, in the order
        /// the groups appear in `channels[channelIndex].Programs`. It then guarantees a Weekly
        /// entry first, an Exception entry last, and a Calendar entry just before Exception, adding
        /// the latter two only where the clock supports them. In grouped mode it fills
        /// `headerItems`, which must be non-null there.
        /// </summary>
        private ObservableObject<IEnumerable<ProgramItem>> CreateChannelProgramsTab(
            List<ChannelModel> channels,
            int channelIndex,
            IList<ProgramItem> headerItems = null)
        {
            var channelPrograms = new ObservableRangeCollection<ProgramItem>(
                channels[channelIndex].Programs.SelectMany(p =>
                {
                    var programType = p.Type;

                    // Groups the clock cannot run are left out of the display. Their models stay
                    // in the file untouched.
                    if (programType == Core.Arp.ProgramType.Calendar && !ClockSettings.CanCalendarPrograms)
                    {
                        return Enumerable.Empty<ProgramItem>();
                    }
                    if (programType == Core.Arp.ProgramType.Exception && !ClockSettings.CanExceptionPrograms)
                    {
                        return Enumerable.Empty<ProgramItem>();
                    }

                    var programs = p.Programs;
                    // An empty or null group contributes nothing here. Its header, if the type is
                    // supported, is added by the gap-filling steps below with a count of 0.
                    if (programs == null || programs.Count == 0)
                    {
                        return Enumerable.Empty<ProgramItem>();
                    }

                    var items = new List<ProgramItem>();

                    if (_isAddHeadersToList)
                    {
                        // The header records the group's current size, so its count starts equal
                        // to the number of programs shown beneath it.
                        items.Add(CreateHeaderItem(programType, programs.Count, channelIndex));
                    }
                    else
                    {
                        headerItems.Add(CreateHeaderItem(programType, programs.Count, channelIndex));
                    }

                    items.AddRange(programs.Select(m => ProgramItem.CreateItem(m, channelIndex)));

                    // Flat mode yields the header followed by the items. Grouped mode wraps the
                    // items into a single grouped entry for this type.
                    return _isAddHeadersToList ? (IEnumerable<ProgramItem>)items : new[] { ProgramItem.CreateItems(programType, channelIndex, items) };
                }));

            if (_isAddHeadersToList)
            {
                // In flat mode this test also matches program items, but a header is always
                // emitted alongside them, so finding any Weekly entry means the header exists.
                if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Weekly))
                {
                    channelPrograms.Insert(0, CreateHeaderItem(Core.Arp.ProgramType.Weekly, 0, channelIndex));
                }
            }
            else
            {
                if (!headerItems.Any(x => x.ProgramType == Core.Arp.ProgramType.Weekly))
                {
                    headerItems.Insert(0, CreateHeaderItem(Core.Arp.ProgramType.Weekly, 0, channelIndex));
                }
                if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Weekly))
                {
                    channelPrograms.Insert(0, ProgramItem.CreateItems(Core.Arp.ProgramType.Weekly, channelIndex, Enumerable.Empty<ProgramItem>()));
                }
            }

            // Exception entries are appended at the end. The Calendar step below relies on this
            // position when choosing where to insert.
            if (ClockSettings.CanExceptionPrograms)
            {
                if (_isAddHeadersToList)
                {
                    if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Exception))
                    {
                        channelPrograms.Add(CreateHeaderItem(Core.Arp.ProgramType.Exception, 0, channelIndex));
                    }
                }
                else
                {
                    if (!headerItems.Any(x => x.ProgramType == Core.Arp.ProgramType.Exception))
                    {
                        headerItems.Add(CreateHeaderItem(Core.Arp.ProgramType.Exception, 0, channelIndex));
                    }
                    if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Exception))
                    {
                        channelPrograms.Add(ProgramItem.CreateItems(Core.Arp.ProgramType.Exception, channelIndex, Enumerable.Empty<ProgramItem>()));
                    }
                }
            }

            if (ClockSettings.CanCalendarPrograms)
            {
                if (_isAddHeadersToList)
                {
                    if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Calendar))
                    {
                        // Places a missing Calendar header just before the Exception entry, or at
                        // the end when exceptions are unsupported. For example, with both
                        // capabilities and only weekly programs, `[W, w1, w2]` becomes `[W, w1,
                        // w2, E]` and then `[W, w1, w2, C, E]`, since `IndexOf(E)` is 3.
                        int addCalProgHeadAt = ClockSettings.CanExceptionPrograms
                                                ? channelPrograms.IndexOf(x => x.ProgramType == Core.Arp.ProgramType.Exception)
                                                : channelPrograms.Count;
                        channelPrograms.Insert(addCalProgHeadAt, CreateHeaderItem(Core.Arp.ProgramType.Calendar, 0, channelIndex));
                    }
                }
                else
                {
                    if (!headerItems.Any(x => x.ProgramType == Core.Arp.ProgramType.Calendar))
                    {
                        int addCalProgHeadAt = ClockSettings.CanExceptionPrograms
                                                ? headerItems.IndexOf(x => x.ProgramType == Core.Arp.ProgramType.Exception)
                                                : headerItems.Count;
                        headerItems.Insert(addCalProgHeadAt, CreateHeaderItem(Core.Arp.ProgramType.Calendar, 0, channelIndex));
                    }
                    if (!channelPrograms.Any(x => x.ProgramType == Core.Arp.ProgramType.Calendar))
                    {
                        int addCalProgHeadAt = ClockSettings.CanExceptionPrograms
                                            ? channelPrograms.IndexOf(x => x.ProgramType == Core.Arp.ProgramType.Exception)
                                            : channelPrograms.Count;
                        channelPrograms.Insert(addCalProgHeadAt, ProgramItem.CreateItems(Core.Arp.ProgramType.Calendar, channelIndex, Enumerable.Empty<ProgramItem>()));
                    }
                }
            }

            return new ObservableObject<IEnumerable<ProgramItem>>(channelPrograms);
        }

        /// <summary>
        /// Pairs the header with the clock's per-type limit. Any type other than Calendar or Weekly
        /// takes the exception limit.
        /// </summary>
        private ProgramItem CreateHeaderItem(Core.Arp.ProgramType programType, int count, int channelIdx)
        {
            var max = programType switch
            {
                Core.Arp.ProgramType.Calendar   => ClockSettings.MaxCalendarProgramCount,
                Core.Arp.ProgramType.Weekly     => ClockSettings.MaxWeekProgramCount,
                _                               => ClockSettings.MaxExceptionProgramCount,
            };

            return ProgramItem.CreateHeader(programType, count, max, channelIdx);
        }

        /// <summary>
        /// Resolves where programs of a type live for a channel, plus the header that counts them.
        /// In flat mode that is the whole channel list. In grouped mode it is the `Items` of that
        /// type's grouped entry, with the header taken from `ChannelsHeaders`. `First` and the
        /// indexer throw if the type has no entry, which `CreateChannelProgramsTab` prevents only
        /// for Weekly and for supported types.
        /// </summary>
        private void GetAssociatedChannelPrograms(Core.Arp.ProgramType programType, int channelIndex, out IList<ProgramItem> channelPrograms, out ProgramItem header)
        {
            channelPrograms = ChannelsPrograms[channelIndex].Value as IList<ProgramItem>;
            if (!_isAddHeadersToList)
            {
                channelPrograms = channelPrograms.First(x => x.ProgramType == programType).Items;
            }
            var headers     = _isAddHeadersToList ? channelPrograms : ChannelsHeaders[channelIndex];
            var hdrIdx      = headers.IndexOf(x => x.ProgramType == programType);
            header          = headers[hdrIdx];
        }

        private bool OnProgramCreated(ProgramModel program, int channelIndex, bool save = true)
        {
            using (new Core.Components.Timing(_logger, nameof(OnProgramCreated)))
            { 
                GetAssociatedChannelPrograms(program.ProgramType, channelIndex, out var channelPrograms, out var header);

                // Finds the insertion point after the last entry of this type. In flat mode that
                // may be the header itself: in `[W, w1, w2, C]`, Weekly's last index is 2, so the
                // new item goes to index 3. An empty grouped list gives -1, so the item goes to
                // index 0.
                var index = channelPrograms.LastIndexOf(x => x.ProgramType == program.ProgramType);
                var count = header.ProgramCount;
                // Refuses to exceed the clock's limit for this type. The display and the header
                // count change only after `OnSaveProgram` reports the model as newly added to the
                // file.
                if (count < header.MaxProgramCount)
                {
                    var programItem = ProgramItem.CreateItem(program, channelIndex);
                    if (OnSaveProgram(programItem, program, channelIndex, save))
                    {
                        // Passes the caller's `save` flag as the second argument to `SetValue`.
                        // Paste uses `save` false for every item and then saves once.
                        header.ProgramCount.SetValue(count + 1, save);
                        channelPrograms.Insert(index + 1, programItem);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Copies the edited values into the existing model rather than swapping instances, so the
        /// displayed item and the file's list keep the same object. `OnSaveProgram` returns false
        /// here because the model is already present, but it still persists the change.
        /// </summary>
        private void OnProgramUpdated(ProgramItem programItem, ProgramModel program, int channelIndex)
        {
            using (new Core.Components.Timing(_logger, nameof(OnProgramUpdated)))
            { 
                programItem.ProgramModel.Update(program);
                OnSaveProgram(programItem, programItem.ProgramModel, channelIndex);
            }
        }

        /// <summary>
        /// Writes the channel's on-screen order back into the model. It walks the displayed
        /// entries, skips headers, and overwrites each type's list position by position. For
        /// example, a weekly display of `[W, w2, w1]` sets `Programs[0]` to w2 and `Programs[1]` to
        /// w1. The number of displayed items per type must not exceed that type's list length, or
        /// the indexer throws.
        /// </summary>
        private void OnConfirmProgramsOrder(int channelIndex)
        {
            int weekIdx = 0, calIdx = 0, excIdx = 0;

            var channel = Arp.File.Channels.Channels[channelIndex];
            foreach (var programItem in ChannelsPrograms[channelIndex].Value)
            {
                if (programItem.IsHeader) 
                {
                    continue;
                }

                var ptIdx        = (int)programItem.ProgramType;
                // The program type's numeric value is used directly as the index into
                // `channel.Programs`.
                var pgmPrograms  = channel.Programs[ptIdx];
                switch (programItem.ProgramType)
                {
                    case Core.Arp.ProgramType.Weekly:           pgmPrograms.Programs[weekIdx++] = programItem.ProgramModel; break;
                    case Core.Arp.ProgramType.Calendar:         pgmPrograms.Programs[calIdx++]  = programItem.ProgramModel; break;
                    case Core.Arp.ProgramType.Exception:        pgmPrograms.Programs[excIdx++]  = programItem.ProgramModel; break;
                }
            }

            _projectManager.Save(Project, Arp);
        }

        /// <summary>
        /// Adds the model to its type's list in the file unless it is already there, and optionally
        /// saves. It returns true only when the model was newly added, which is how
        /// `OnProgramCreated` detects a duplicate.
        /// </summary>
        private bool OnSaveProgram(ProgramItem programItem, ProgramModel program, int channelIndex, bool save = true)
        {
            using (new Core.Components.Timing(_logger, nameof(OnSaveProgram)))
            { 
                bool result = false;

                var channelProgs = Arp.File.Channels.Channels[channelIndex];
                var programPtIx  = (int)program.ProgramType;
                // Pads `channel.Programs` so the type's numeric value is a valid index, giving
                // each new group the type equal to its position. For example, a type of value 2
                // with one existing group adds groups typed 1 and 2.
                while (programPtIx >= channelProgs.Programs.Count)
                {
                    var pt = (Core.Arp.ProgramType)channelProgs.Programs.Count;
                    channelProgs.Programs.Add(new ProgramsModel { Type = pt });
                }
                var programs = channelProgs.Programs[programPtIx];
                if (programs.Programs.IndexOf(program) < 0)
                {
                    programs.Programs.Add(program);
                    result = true;
                }

                if (save)
                {
                    _projectManager.Save(Project, Arp);
                }

                return result;
            }
        }

        /// <summary>
        /// Removes each given model from the channel's list for `programType`, ignoring models not
        /// found, and then always saves. It uses the same padding rule as `OnSaveProgram`, so the
        /// type index exists even when nothing was stored for it.
        /// </summary>
        private void OnRemovePrograms(Core.Arp.ProgramType programType, IEnumerable<ProgramItem> programItems, int channelIndex)
        {
            using (new Core.Components.Timing(_logger, nameof(OnRemovePrograms)))
            { 
                var channelProgs = Arp.File.Channels.Channels[channelIndex];
                var programPtIx  = (int)programType;
                while (programPtIx >= channelProgs.Programs.Count)
                {
                    var pt = (Core.Arp.ProgramType)channelProgs.Programs.Count;
                    channelProgs.Programs.Add(new ProgramsModel { Type = pt });
                }
                var programs = channelProgs.Programs[programPtIx];
                foreach (var item in programItems)
                {
                    var idx = programs.Programs.IndexOf(item.ProgramModel);
                    if (idx >= 0)
                    {
                        programs.Programs.RemoveAt(idx);
                    }
                }

                _projectManager.Save(Project, Arp);
            }
        }

        private void OnStartMultiSelectableMode(int channelIndex)
        {
            // Acts on every channel, not just `channelIndex`, so no channel can be in both modes
            // at once.
            TurnUpDownMoveModeOff();
        }

        private void OnCancelMultiSelectableMode(int channelIndex)
        {
            // Dropping the selection on exit means re-entering multi-select starts with nothing
            // chosen.
            ChannelsSelectedPrograms[channelIndex].Clear();
        }

        private void OnStartMoveUpDownMode(int channelIndex)
        {
            TurnMultiSelectableModeOff();
        }

        private void OnCancelMoveUpDownMode(int channelIndex)
        {

        }

        /// <summary>
        /// Runs when the program editor confirms. Any validation failure shows the matching message
        /// and leaves the editor open. Only an `Ok` result marks the edit as accepted and closes
        /// the view identified by `NavigationUid`, and the close callbacks in `OnEditProgram` and
        /// `OnNewProgram` read that flag.
        /// </summary>
        private void OnAccept(ProgramModel program)
        {
            var result = _programValidator.Validate(program, ClockSettings);
            switch (result)
            {
                case ProgramValidator.ValidationResult.Ok: break;
                case ProgramValidator.ValidationResult.NoOnDays:
                    _viewService.ToastFromResource("message_noOnDayDefined");
                    return;
                case ProgramValidator.ValidationResult.OnOffDaysMismatch:
                    _viewService.ToastFromResource("message_differentNumberOfOnAndOffDays");
                    return;
                case ProgramValidator.ValidationResult.OnOffTimeIdentical:
                    _viewService.ToastFromResource("message_onAndOffTimesAreTheSame");
                    return;
                case ProgramValidator.ValidationResult.SwitchTypeMismatch:
                    _viewService.ToastFromResource("message_invalidCombinationOfSwitchingTypes");
                    return;
                case ProgramValidator.ValidationResult.StartDateIsAfterEndDate:
                    _viewService.ToastFromResource("message_startDateIsAfterEndDate");
                    return;
                // An unlisted validation result also keeps the editor open, but shows no message.
                default: return;
            }

            IsAccepted = true;
            _navigationService.Close(NavigationUid, CloseBehaviour.Include);
        }

        /// <summary>
        /// Opens the editor on a clone so the displayed model is untouched if the user backs out.
        /// On close, the edited values are applied only when `OnAccept` set `IsAccepted`.
        /// </summary>
        private void OnEditProgram(ProgramItem programItem, int channelIndex)
        {
            // Resetting here keeps an earlier acceptance from applying to this editor session.
            IsAccepted = false;
            var editProgramModel = new ObservableObject<ProgramModel>(programItem.ProgramModel.Clone(false));
            _navigationService
                .NavigateTo<IProgramView>(NavigationId.EditProgram,
                    view =>
                    {
                        // Records the editor's id so `OnAccept` can close this exact view.
                        NavigationUid                     = view.Uid;
                        view.ChannelIndex = channelIndex;
                        view.ProgramModel = editProgramModel;
                    }, 
                    view =>
                    {
                        if (IsAccepted)
                        {
                            OnProgramUpdated(programItem, (ProgramModel)editProgramModel, channelIndex);
                        }
                    });
        }

        private void OnNewWeekProgram(int channelIndex)
        {
            OnNewProgram(Core.Arp.ProgramType.Weekly, channelIndex);
        }

        private void OnNewCalendarProgram(int channelIndex)
        {
            OnNewProgram(Core.Arp.ProgramType.Calendar, channelIndex);
        }

        private void OnNewExceptionProgram(int channelIndex)
        {
            OnNewProgram(Core.Arp.ProgramType.Exception, channelIndex);
        }

        private void OnNewProgram(Core.Arp.ProgramType programType, int channelIndex)
        {
            // Checks the limit before opening the editor, so the user is not asked to fill in a
            // program that cannot be stored. `OnProgramCreated` repeats the check when the editor
            // closes.
            GetAssociatedChannelPrograms(programType, channelIndex, out var _, out var header);
            if (header.ProgramCount >= header.MaxProgramCount)
            {
                _viewService.ToastFromResource("programs_full");
                return;
            }

            // New programs start with `Agreed` set to 1 and the requested type. Exception programs
            // also default to the `Away` exception type.
            var newProgramModel = new ObservableObject<ProgramModel>(
                new ProgramModel
                {
                    Agreed      = 1,
                    ProgramType = programType
                });

            if (programType == Core.Arp.ProgramType.Exception)
            {
                newProgramModel.Value.ExceptionType = Core.Arp.ExceptionType.Away;
            }

            IsAccepted = false;
            _navigationService
                .NavigateTo<IProgramView>(NavigationId.NewProgram,
                    view =>
                    {
                        NavigationUid     = view.Uid;
                        view.ChannelIndex = channelIndex;
                        view.ProgramModel = newProgramModel;
                    },
                    view =>
                    {
                        if (IsAccepted)
                        {
                            // Inserts, counts and saves the new program only when the editor was
                            // accepted. Backing out discards it.
                            OnProgramCreated((ProgramModel)newProgramModel, channelIndex);
                        }
                    });
        }

        /// <summary>
        /// Hands the current project to the upload view model through the navigation setup
        /// callback. No close callback is registered.
        /// </summary>
        private void OnUpload()
        {
            _navigationService.NavigateTo<IView<UploadViewModel>>(
                NavigationId.UploadProject,
                view => { view.ViewModel.Project = Project; },
                null);
        }

        /// <summary>
        /// Saves the whole project model. The settings entries edit `ProjectSettings`, which lives
        /// inside `Arp`.
        /// </summary>
        private void OnSettingsChanged()
        {
            _projectManager.Save(Project, Arp);
        }

        private void OnCopyPrograms(ChannelProgramItems programItems)
        {
            // The count is read before anything else. Turning multi-select off afterwards triggers
            // the cancel listener, which clears that channel's selection list.
            var count = programItems.ProgramItems.Count;
           _programsClipboardService.CopyPrograms(ClockSettings, programItems);
            
            TurnMultiSelectableModeOff();
            // Re-evaluates `CanPastePrograms` now that the clipboard holds programs.
            PasteProgramsCommand.ChangeCanExecute();

            // One program gets a singular message. Any other count is passed into the plural
            // message.
            if (count == 1)
            {
                _viewService.ToastFromResource("programs_copy_single");
            }
            else
            {
                _viewService.ToastFromResource("programs_copy_multiple", count);
            }
        }

        /// <summary>
        /// Deletes the selected programs grouped by type. For each type it decrements that type's
        /// header once per item and removes the item from the display. In flat mode that is the
        /// channel list; in grouped mode it is the type's grouped `Items`. It then removes the
        /// models from the file, which saves once per type group.
        /// </summary>
        private void OnDeletePrograms(ChannelProgramItems programItems)
        {
            using (new Core.Components.Timing(_logger, nameof(OnDeletePrograms)))
            { 
                var channelPrograms = (ObservableCollection<ProgramItem>) ChannelsPrograms[programItems.ChannelIndex].Value;
                foreach (var group in programItems.ProgramItems.GroupBy(p => p.ProgramType))
                {
                    ObservableCollection<ProgramItem> removeCollection = null;
                    ProgramItem group_header;
                    if (_isAddHeadersToList)
                    {
                        // Flat mode finds the header in the channel list itself, while grouped
                        // mode looks in `ChannelsHeaders`. The header must exist, because the loop
                        // below dereferences it.
                        group_header = channelPrograms.FirstOrDefault(x => x.ProgramType == group.Key && x.IsHeader);
                    }
                    else
                    {
                        group_header = ChannelsHeaders[programItems.ChannelIndex].FirstOrDefault(x => x.ProgramType == group.Key && x.IsHeader);
                        removeCollection = channelPrograms.First(x => x.ProgramType == group.Key).Items;
                    }

                    if (removeCollection == null)
                    {
                        removeCollection = channelPrograms;
                    }

                    foreach (var item in group)
                    {
                        group_header.ProgramCount.Value--;
                        removeCollection.Remove(item);
                    }

                    OnRemovePrograms(group.Key, group, programItems.ChannelIndex);
                }

                TurnMultiSelectableModeOff();
            }
        }

        /// <summary>
        /// Ignores the channel, so paste is enabled for every channel as soon as the clipboard
        /// holds anything.
        /// </summary>
        private bool CanPastePrograms(int channelIndex)
        {
            return _programsClipboardService.HasPrograms();
        }

        /// <summary>
        /// Pastes clipboard programs into one channel, optionally after a confirmation that the
        /// user can turn off. Each program is skipped if the target clock cannot run its type, or
        /// if it is astro or lux based and the source and target clocks differ in that capability.
        /// Every accepted program is cloned, inserted without saving, and then saved once for the
        /// batch, and a toast reports how many were pasted.
        /// </summary>
        private async void OnPastePrograms(int channelIndex)
        {
            using (new Core.Components.Timing(_logger, nameof(OnPastePrograms)))
            { 
                if (!_programsClipboardService.HasPrograms())
                {
                    return;
                }

                var copiedPrograms      = _programsClipboardService.GetPrograms();
                var copiedClockSettings = _programsClipboardService.GetClockSettings();

                if (_settingsService.IsAskBeforePastePrograms)
                {
                    var vm = new QuestionViewModel
                    {
                        Title               = _i18NService.Get("action_paste"),
                        AskAgain            = _i18NService.Get("ask_again"),
                        IsAskAgain          = true,
                        Question            = _i18NService.Get("programs_paste_from_clipboard"),
                        NegativeButtonText  = _i18NService.Get("no"),
                        PositiveButtonText  = _i18NService.Get("yes")
                    };
                    // A negative answer cancels the paste. Otherwise the "ask again" choice from
                    // the dialog is stored as the new preference.
                    if (await _viewService.QuestionAsync(vm) == ButtonResult.Negative)
                    {
                        return;
                    }
                    _settingsService.IsAskBeforePastePrograms = vm.IsAskAgain;
                }

                var clockSettings = ClockSettings;
                int processed = 0;
                // Cast to `ObservableRangeCollection` so change notifications can be deferred
                // during the batch insert.
                var channelPrograms = (ChannelsPrograms[channelIndex].Value as ObservableRangeCollection<ProgramItem>);
                using (new Core.Components.Timing(_logger, "InsertAndUpdateItems"))
                { 
                    using (var deferredEvents = channelPrograms.Update())
                    {
                        using (new Core.Components.Timing(_logger, "InsertItems"))
                        {
                            foreach (var p in copiedPrograms.ProgramItems)
                            {
                                var pm = p.ProgramModel;
                                if (pm.ProgramType == Core.Arp.ProgramType.Calendar && !clockSettings.CanCalendarPrograms)
                                {
                                    continue;
                                }
                                if (pm.ProgramType == Core.Arp.ProgramType.Exception && !clockSettings.CanExceptionPrograms)
                                {
                                    continue;
                                }
                                if (pm.IsAstro() && clockSettings.CanAstro != copiedClockSettings.CanAstro)
                                {
                                    continue;
                                }
                                if (pm.IsLux() && clockSettings.CanLux != copiedClockSettings.CanLux)
                                {
                                    continue;
                                }

                                // Each pasted program gets its own clone, so copies are never
                                // shared between the clipboard and this channel or its other
                                // copies. `OnProgramCreated` also returns false when the type is
                                // already at its limit, which counts as skipped.
                                var newPm = pm.Clone(true);
                                if (OnProgramCreated(newPm, channelIndex, false))
                                {
                                    processed++;
                                }
                            }

                            // A single save covers the whole batch, and none happens when nothing
                            // was pasted.
                            if (processed > 0)
                            {
                                _projectManager.Save(Project, Arp);
                            }
                        }

                        // Events collected during the batch are suppressed. The `Refresh` after
                        // the deferral scope ends updates the bound view instead.
                        deferredEvents.SuppressEvents();
                    }
                }

                channelPrograms.Refresh();

                using (new Core.Components.Timing(_logger, "UpdatePasteResult"))
                { 
                    string message = string.Empty;
                    // The result message depends on whether every copied item was pasted. For
                    // example, 3 pasted out of 5 copied gives the partial message formatted with 3
                    // and 5; 5 out of 5 gives the success message.
                    if (processed != copiedPrograms.ProgramItems.Count)
                        message = _i18NService.GetFormat("programs_paste_notok", processed, copiedPrograms.ProgramItems.Count);
                    else
                        message = _i18NService.Get("programs_paste_ok");
                    _viewService.ToastFromText(message);
                }
            }
        }

        private void TurnMultiSelectableModeOff()
        {
            // Sets every channel's flag to false. Channels that were in multi-select run their
            // cancel listener and lose their selection.
            IsMultiSelectableModes.ForEach(x => x.SetValue(false, true));
        }

        private void TurnUpDownMoveModeOff()
        {
            IsUpDownMovableModes.ForEach(x => x.SetValue(false, true));
        }

        /// <summary>
        /// A tap opens the editor only when that channel is in neither multi-select nor move mode.
        /// In those modes the tap is left to the selection or reorder handling.
        /// </summary>
        public void OnProgramSelected(ProgramItem programItem, int channelIndex)
        {
            if (!IsMultiSelectableModes[channelIndex] && !IsUpDownMovableModes[channelIndex])
            {
                OnEditProgram(programItem, channelIndex);
            }
        }
    }
}
