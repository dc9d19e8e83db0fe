/*
 * Builds the multi-column value picker for one editable setting, choosing its title, column option
 * lists, initial selections and callbacks from the runtime type and id of the setting data.
 * GetViewModel runs every builder in a fixed order on one view model. A builder whose type or id
 * check fails leaves the view model untouched; a later match would overwrite Title and the
 * callbacks. ApplyValues receives the chosen values in column order and writes them back.
 * AdjustValues receives the current selections and returns a corrected list, or null to keep them.
 * Some apply callbacks also rewrite related settings: summer time dates, the cyclic pulse, and
 * sunrise/sunset offsets.
 */
using AlnoNo.Core.Arp;
using AlnoNo.Core.Components;
using AlnoNo.Core.Components.Astro;
using AlnoNo.Services;
using AlnoNo.Services.View;
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Components.Settings.Types;
using TimeZone = AlnoNo.Components.Settings.Types.TimeZone;

namespace AlnoNo.Components.Settings
{
    public class SettingsPickerViewModelProvider
    {
        private readonly II18NService _i18n;
        private readonly IViewService _viewService;
        /// <summary>
        /// Created by the constructor rather than injected; used only to recompute Europe and USA
        /// summer time dates when the summer time type is applied.
        /// </summary>
        private readonly DaylightSavingTimeProvider _dstProvider;

        public SettingsPickerViewModelProvider(II18NService i18NService, IViewService viewService)
        {
            _i18n = i18NService;
            _viewService = viewService;
            _dstProvider = new DaylightSavingTimeProvider();
        }

        /// <summary>
        /// Returns null for any setting that is not a multi-value choice, so callers must handle
        /// null. If no builder matches, the result is an empty view model with no title or
        /// callbacks.
        /// </summary>
        public ValuePickerViewModel GetViewModel(SettingEntries settings, ISettingData settingData, SettingEntry settingEntry)
        {
            if (settingData.SelectType != SelectType.MultiValue)
                return null;

            var vm = new ValuePickerViewModel();
            GetControlTypeFunction(vm, settingData);
            GetHolidayProgramType(vm, settingData);
            GetLatitude(vm, settingData, settings.IsExpertMode);
            GetLongitude(vm, settingData, settings.IsExpertMode);
            GetSummerTimeType(vm, settingData, settingEntry);
            GetSummerTimeYear(vm, settingData);
            GetTimeSpan(vm, settingData);
            GetTimeSpanPeriod(vm, settingData, settingEntry);
            GetTimeSpanPulse(vm, settingData, settingEntry);
            GetTimeZone(vm, settingData, settings.OffsetType);
            GetCorrectionMinutes(vm, settingData);
            GetOffsetType(vm, settingData, settings);
            GetChannelChangeType(vm, settingData);
            GetDelay(vm, settingData);
            GetThresholdValue(vm, settingData, settingEntry);
            return vm;
        }

        private void GetControlTypeFunction(ValuePickerViewModel vm, ISettingData settingData)
        {
            // Column 0 holds the function; Undefined is excluded. Distinct drops duplicates that
            // Enum.GetValues returns when enum members share a value. Labels come from
            // "controlTypeFunction" plus the enum name.
            if (settingData is SettingData<ControlTypeFunctionType> controlTypeFunctionTypeData)
            {
                vm.Title = _i18n.Get("settingControlInputFunction");

                var value = controlTypeFunctionTypeData.Value;
                vm.Add(string.Empty,
                    Enum.GetValues(typeof(ControlTypeFunctionType)).Cast<ControlTypeFunctionType>().Where(c => c != ControlTypeFunctionType.Undefined).Distinct().ToList(), value,
                    x => _i18n.Get("controlTypeFunction" + x));
                vm.ApplyValues = v => controlTypeFunctionTypeData.Value = (ControlTypeFunctionType)v[0];
            }
        }

        private void GetHolidayProgramType(ValuePickerViewModel vm, ISettingData settingData)
        {
            if (settingData is SettingData<HolidayProgramType> holidayProgramTypeData)
            {
                vm.Title = _i18n.Get("setting" + SettingId.HolidayProgram);

                var value = holidayProgramTypeData.Value;
                // Unlike the other enum pickers, every HolidayProgramType value is offered, with
                // none filtered out.
                vm.Add(string.Empty, Enum.GetValues(typeof(HolidayProgramType)).Cast<HolidayProgramType>().ToList(), value,
                    x => _i18n.Get("holidayProgramType" + x));
                vm.ApplyValues = v => holidayProgramTypeData.Value = (HolidayProgramType)v[0];
            }
        }

        private void GetLatitude(ValuePickerViewModel vm, ISettingData settingData, bool isExpertMode)
        {
            // Columns are 0 = hemisphere text, 1 = degrees, 2 = minutes (expert mode only).
            // Seconds are always written as 0.
            if (settingData is SettingData<Latitude> latitudeData)
            {
                vm.Title = _i18n.Get("settingAstroLatitude");

                var latitude = latitudeData.Value;
                var north = _i18n.Get("settingsAbbrNorth");
                var south = _i18n.Get("settingsAbbrSouth");
                // The flag NorthSouth being true means south. The apply callbacks compare the
                // chosen localized text with the south label to rebuild that flag.
                vm.Add(_i18n.Get("settingNorthSouth"), new List<string> { north, south },
                    latitude.NorthSouth ? south : north);
                // Range(0, 91) yields 0 through 90, the full latitude span.
                vm.Add(_i18n.Get("settingDegress"), Enumerable.Range(0, 91).ToList(), latitude.Degrees);
                if (isExpertMode)
                {
                    vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), latitude.Minutes);
                    vm.ApplyValues = v => latitudeData.Value = new Latitude((int)v[1], (int)v[2], 0, (string)v[0] == south);
                }
                else
                {
                    // Without expert mode there is no minutes column, so the stored minutes are
                    // replaced by 0. The message tells the user the minutes field needs expert
                    // mode.
                    vm.ApplyValues = v => latitudeData.Value = new Latitude((int)v[1], 0, 0, (string)v[0] == south);
                    vm.ExpertModeMessage = GetExpertModeMessage(@"settingMinutes");
                }
            }
        }

        private void GetLongitude(ValuePickerViewModel vm, ISettingData settingData, bool isExpertMode)
        {
            // Same layout as latitude: column 0 is east/west, where EastWest true means west.
            // Degrees run 0 to 180, and the minutes column appears only in expert mode.
            if (settingData is SettingData<Longitude> longitudeData)
            {
                vm.Title = _i18n.Get("settingAstroLongitude");

                var longitude = longitudeData.Value;
                var east = _i18n.Get("settingsAbbrEast");
                var west = _i18n.Get("settingsAbbrWest");
                vm.Add(_i18n.Get("settingEastWest"), new List<string> { east, west },
                    longitude.EastWest ? west : east);
                vm.Add(_i18n.Get("settingDegress"), Enumerable.Range(0, 181).ToList(), longitude.Degrees);
                if (isExpertMode)
                {
                    vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), longitude.Minutes);
                    vm.ApplyValues = v => longitudeData.Value = new Longitude((int)v[1], (int)v[2], 0, (string)v[0] == west);
                }
                else
                {
                    vm.ApplyValues = v => longitudeData.Value = new Longitude((int)v[1], 0, 0, (string)v[0] == west);
                    vm.ExpertModeMessage = GetExpertModeMessage(@"settingMinutes");
                }
            }
        }

        private void GetSummerTimeType(ValuePickerViewModel vm, ISettingData settingData, SettingEntry settingEntry)
        {
            if (settingData is SettingData<SummerTimeType> summerTimeTypeData)
            {
                // The entry is cast eagerly, while the picker is built, so a summer time type
                // setting must belong to a SummerTimeSetting entry or the cast throws
                // InvalidCastException.
                var summerTimeEntry = (SettingEntry<SummerTimeSetting>)settingEntry;
                vm.Title = _i18n.Get("settingSummerTimeType");

                var value = summerTimeTypeData.Value;
                // UserDefined is excluded from the choices.
                vm.Add(string.Empty,
                    Enum.GetValues(typeof(SummerTimeType)).Cast<SummerTimeType>().Where(x => x != SummerTimeType.UserDefined).Distinct().ToList(),
                    value, v => _i18n.Get("summerTimeType" + v));
                // For Europe or USA, the entry's from/to dates are recomputed for the entry's
                // stored year before the type is stored. Any other type keeps the existing dates.
                vm.ApplyValues = v =>
                {
                    var summerTimeValue = (SummerTimeType)v[0];
                    if (summerTimeValue == SummerTimeType.Europe)
                    {
                        var europeDST = _dstProvider.ForEurope(summerTimeEntry.Value.Year);
                        summerTimeEntry.Value.FromDate.Value = europeDST.From;
                        summerTimeEntry.Value.ToDate.Value = europeDST.To;
                    }
                    else if (summerTimeValue == SummerTimeType.USA)
                    {
                        var usaDST = _dstProvider.ForUSA(summerTimeEntry.Value.Year);
                        summerTimeEntry.Value.FromDate.Value = usaDST.From;
                        summerTimeEntry.Value.ToDate.Value = usaDST.To;
                    }

                    summerTimeTypeData.Value = summerTimeValue;
                };
            }
        }

        private void GetSummerTimeYear(ValuePickerViewModel vm, ISettingData settingData)
        {
            // The id is checked before the type because several unrelated settings are
            // SettingData<int>.
            if (settingData.Id == SettingId.SummerTimeYear)
            {
                if (settingData is SettingData<int> summerTimeYearData)
                {
                    vm.Title = _i18n.Get("settingSummerTimeYear");

                    var value = summerTimeYearData.Value;
                    // Range(2011, 89) yields the years 2011 through 2099.
                    vm.Add(string.Empty, Enumerable.Range(2011, 89).ToList(), value);
                    vm.ApplyValues = v => summerTimeYearData.Value = (int)v[0];
                }
            }
        }

        private void GetTimeSpan(ValuePickerViewModel vm, ISettingData settingData)
        {
            var isCyclicPeriod = settingData.Id == SettingId.CyclicSwitchingPeriod || settingData.Id == SettingId.CyclicSwitchingPeriod2;
            var isCyclicPulse = settingData.Id == SettingId.CyclicSwitchingPulse || settingData.Id == SettingId.CyclicSwitchingPulse2;

            // Cyclic period and pulse ids are also TimeSpan settings, but they get their own
            // pickers with seconds and limits in GetTimeSpanPeriod and GetTimeSpanPulse. Returning
            // here keeps this generic picker from also configuring them.
            if (isCyclicPeriod || isCyclicPulse) return;

            if (settingData is SettingData<TimeSpan> timeSpanData)
            {
                vm.Title = settingData.Name;

                var time = timeSpanData.Value;
                // Hours 0–23 and minutes 0–59. Only ControlInputDelay adds a seconds column; every
                // other TimeSpan is written back with 0 seconds.
                vm.Add(_i18n.Get("settingHours"), Enumerable.Range(0, 24).ToList(), time.Hours);
                vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), time.Minutes);
                if (settingData.Id == SettingId.ControlInputDelay)
                {
                    vm.Add(_i18n.Get("settingSeconds"), Enumerable.Range(0, 60).ToList(), time.Seconds);
                    vm.ApplyValues = v => timeSpanData.Value = new TimeSpan((int)v[0], (int)v[1], (int)v[2]);
                }
                else
                {
                    vm.ApplyValues = v => timeSpanData.Value = new TimeSpan((int)v[0], (int)v[1], 0);
                }
            }
        }

        private void GetTimeSpanPeriod(ValuePickerViewModel vm, ISettingData settingData, SettingEntry settingEntry)
        {
            var isCyclicPeriod = settingData.Id == SettingId.CyclicSwitchingPeriod;
            var isCyclicPeriod2 = settingData.Id == SettingId.CyclicSwitchingPeriod2;
            // CyclicSwitchingPeriod edits channel 1 and CyclicSwitchingPeriod2 edits channel 2.
            // The entry must be a CyclicSwitchingSetting entry, since the `as` result is
            // dereferenced directly.
            if (settingData is SettingData<TimeSpan> timeSpanData && (isCyclicPeriod || isCyclicPeriod2))
            {
                var cycle = settingEntry as SettingEntry<CyclicSwitchingSetting>;
                var pulse = isCyclicPeriod ? cycle.Value.Channel1.Value.Pulse : cycle.Value.Channel2.Value.Pulse;

                vm.Title = settingData.Name;

                var time = timeSpanData.Value;
                // Columns are hours (0–2), minutes and seconds. AdjustValues narrows this raw
                // range to the configured minimum and maximum period.
                vm.Add(_i18n.Get("settingHours"), Enumerable.Range(0, 3).ToList(), time.Hours);
                vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), time.Minutes);
                vm.Add(_i18n.Get("settingSeconds"), Enumerable.Range(0, 60).ToList(), time.Seconds);
                vm.ApplyValues = v =>
                {
                    var timePeriod = new TimeSpan((int)v[0], (int)v[1], (int)v[2]);
                    timeSpanData.Value = timePeriod;

                    // The pulse must stay shorter than the period. If the new period is not longer
                    // than the current pulse, the pulse is set to the period minus one second.
                    // Example: period 00:00:10 with pulse 00:00:12 gives pulse 00:00:09, and a
                    // toast shows the new pulse.
                    if (timePeriod <= pulse)
                    {
                        pulse.Value = timePeriod.Subtract(TimeSpan.FromSeconds(1));

                        _viewService.ToastFromResource("message_pulseChangedToRangeMinusOneSecond", SettingsBuilder.FormatTimeSpan(pulse.Value, true));
                    }
                };
                vm.AdjustValues = v =>
                {
                    var timePeriod = new TimeSpan((int)v[0], (int)v[1], (int)v[2]);
                    // A selection above the maximum is snapped silently to MaxCyclicPeriod as
                    // hours, minutes and seconds in column order.
                    if (timePeriod > SettingsBuilder.MaxCyclicPeriod)
                        return new List<object>
                        {
                            SettingsBuilder.MaxCyclicPeriod.Hours,
                            SettingsBuilder.MaxCyclicPeriod.Minutes,
                            SettingsBuilder.MaxCyclicPeriod.Seconds
                        };
                    
                    // A selection below the minimum is snapped to MinCyclicPeriod, and here the
                    // user is told with a toast.
                    if (timePeriod < SettingsBuilder.MinCyclicPeriod)
                    {
                        _viewService.ToastFromResource("message_periodMinimum");

                        return new List<object>
                        {
                            SettingsBuilder.MinCyclicPeriod.Hours,
                            SettingsBuilder.MinCyclicPeriod.Minutes,
                            SettingsBuilder.MinCyclicPeriod.Seconds
                        };
                    }

                    // Null means the selection is within range and is kept as chosen.
                    return null;
                };

            }
        }

        private void GetTimeSpanPulse(ValuePickerViewModel vm, ISettingData settingData, SettingEntry settingEntry)
        {
            var isCyclicPulse = settingData.Id == SettingId.CyclicSwitchingPulse;
            var isCyclicPulse2 = settingData.Id == SettingId.CyclicSwitchingPulse2;
            if (settingData is SettingData<TimeSpan> timeSpanData && (isCyclicPulse || isCyclicPulse2))
            {
                var cycle = settingEntry as SettingEntry<CyclicSwitchingSetting>;
                // The period of the matching channel is read once, when the picker is built. A
                // later change to the period is not seen by this picker's checks.
                var period = isCyclicPulse ? cycle.Value.Channel1.Value.Period.Value : cycle.Value.Channel2.Value.Period.Value;

                vm.Title = settingData.Name;

                var pulseTime = timeSpanData.Value;
                // Hours cover only 0–1. Minutes and seconds cover 0–59.
                vm.Add(_i18n.Get("settingHours"), Enumerable.Range(0, 2).ToList(), pulseTime.Hours);
                vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), pulseTime.Minutes);
                vm.Add(_i18n.Get("settingSeconds"), Enumerable.Range(0, 60).ToList(), pulseTime.Seconds);
                vm.ApplyValues = v => timeSpanData.Value = new TimeSpan((int)v[0], (int)v[1], (int)v[2]);
                vm.AdjustValues = v =>
                {
                    var timePulse = new TimeSpan((int)v[0], (int)v[1], (int)v[2]);
                    // Below the minimum pulse, the picker snaps to MinCyclicPulse. The toast shows
                    // the allowed range, from the minimum up to the period minus one second.
                    if (timePulse < SettingsBuilder.MinCyclicPulse)
                    {
                        _viewService.ToastFromResource("message_pulseTimeRange",
                            SettingsBuilder.FormatTimeSpan(SettingsBuilder.MinCyclicPulse, true), 
                            SettingsBuilder.FormatTimeSpan(period.Subtract(TimeSpan.FromSeconds(1)), true));

                        return new List<object>
                        {
                            SettingsBuilder.MinCyclicPulse.Hours,
                            SettingsBuilder.MinCyclicPulse.Minutes,
                            SettingsBuilder.MinCyclicPulse.Seconds
                        };
                    }

                    // The pulse must be shorter than the period. Example: period 00:01:00 and
                    // chosen pulse 00:01:30 give 00:00:59. If period minus one second falls below
                    // the minimum pulse, the minimum is used instead, with no toast.
                    if (timePulse >= period)
                    {
                        timePulse = period.Subtract(TimeSpan.FromSeconds(1));
                        if (timePulse < SettingsBuilder.MinCyclicPulse)
                        {
                            timePulse = SettingsBuilder.MinCyclicPulse;
                        }
                        else
                        {
                            _viewService.ToastFromResource("message_pulseTimeRange",
                                SettingsBuilder.FormatTimeSpan(SettingsBuilder.MinCyclicPulse, true), 
                                SettingsBuilder.FormatTimeSpan(timePulse, true));
                        }

                        return new List<object>
                        {
                            timePulse.Hours,
                            timePulse.Minutes,
                            timePulse.Seconds
                        };
                    }

                    // Null keeps a selection that is at least the minimum and shorter than the
                    // period.
                    return null;
                };

            }
        }

        private void GetTimeZone(ValuePickerViewModel vm, ISettingData settingData, OffsetType offsetType)
        {
            if (settingData is SettingData<TimeZone> timeZoneData)
            {
                vm.Title = settingData.Name;

                var timeZone = timeZoneData.Value;
                // Column 0 is the sign, where PlusMinus true means "-". Columns 1 and 2 are the
                // two magnitude parts, and all three branches below keep this order for
                // ApplyValues.
                vm.Add(_i18n.Get("settingPlusMinus"), new List<string> { "+", "-" }, timeZone.PlusMinus ? "-" : "+");

                // Offset settings take their columns from the global offset type: hours and
                // minutes for Time, and degrees and arc minutes for Angle. Any other TimeZone
                // setting gets the plain time zone columns in the else branch.
                if (settingData.Id == SettingId.Offset && offsetType == OffsetType.Time)
                {
                    vm.Add(_i18n.Get("settingHours"), Enumerable.Range(0, 3).ToList(), timeZone.Hours);
                    vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 60).ToList(), timeZone.Minutes);

                    vm.AdjustValues = v =>
                    {
                        var tz = new TimeZone((int)v[1], (int)v[2], (string)v[0] == "-");
                        var time = tz.AsTimeSpan();
                        // The list initializer copies the current selections and then overwrites
                        // indexes 1 and 2. A value below MinOffsetTime or above MaxOffsetTime
                        // therefore gets the magnitude of MaxOffsetTime while keeping the chosen
                        // sign.
                        if (time < SettingsBuilder.MinOffsetTime || time > SettingsBuilder.MaxOffsetTime)
                            return new List<object>(v)
                            {
                                [1] = SettingsBuilder.MaxOffsetTime.Hours,
                                [2] = SettingsBuilder.MaxOffsetTime.Minutes
                            };
                        return null;
                    };
                }
                else if (settingData.Id == SettingId.Offset && offsetType == OffsetType.Angle)
                {
                    // The Hours and Minutes fields of TimeZone carry degrees (0–12) and arc
                    // minutes here.
                    vm.Add("°", Enumerable.Range(0, 13).ToList(), timeZone.Hours);
                    vm.Add("'", Enumerable.Range(0, 60).ToList(), timeZone.Minutes);

                    vm.AdjustValues = v =>
                    {
                        var tz = new TimeZone((int)v[1], (int)v[2], (string)v[0] == "-");
                        var angle = tz.AsTimeSpan();
                        // As with the time offset, either out-of-range case sets the magnitude to
                        // MaxOffsetAngle's parts and keeps the sign column.
                        if (angle < SettingsBuilder.MinOffsetAngle || angle > SettingsBuilder.MaxOffsetAngle)
                            return new List<object>(v)
                            {
                                [1] = SettingsBuilder.MaxOffsetAngle.Hours,
                                [2] = SettingsBuilder.MaxOffsetAngle.Minutes
                            };
                        return null;
                    };
                }
                else
                {
                    // Time zones offer hours 0–12 and minutes only in quarter hours.
                    vm.Add(_i18n.Get("settingHours"), Enumerable.Range(0, 13).ToList(), timeZone.Hours);
                    vm.Add(_i18n.Get("settingMinutes"), new List<int> { 0, 15, 30, 45 }, timeZone.Minutes);
                }

                // One apply callback serves all three layouts, because each of them puts sign,
                // first part and second part at indexes 0, 1 and 2.
                vm.ApplyValues = v =>
                    timeZoneData.Value = new TimeZone((int)v[1], (int)v[2], (string)v[0] == "-");
            }
        }

        private void GetCorrectionMinutes(ValuePickerViewModel vm, ISettingData settingData)
        {

            // Correction is identified by id, because other int settings share the type. It offers
            // 0 through 30 minutes.
            if (settingData is SettingData<int> intDat && settingData.Id == SettingId.Correction)
            {
                vm.Title = settingData.Name;

                vm.Add(_i18n.Get("settingMinutes"), Enumerable.Range(0, 31).ToList(), intDat.Value);
                vm.ApplyValues = v => intDat.Value = (int)v[0];
            }
        }

        private void GetDelay(ValuePickerViewModel vm, ISettingData settingData)
        {
            if (settingData is ISettingData<int> intDat && settingData.Id == SettingId.Delay)
            {
                vm.Title = settingData.Name;

                // Range(30, 271) yields 30 through 300 seconds.
                vm.Add(_i18n.Get("settingSeconds"), Enumerable.Range(30, 271).ToList(), intDat.Value);
                vm.ApplyValues = v => intDat.Value = (int)v[0];
            }
        }

        private void GetThresholdValue(ValuePickerViewModel vm, ISettingData settingData, SettingEntry settingEntry)
        {
            var isSwitchOn = settingData.Id == SettingId.ThresholdSwitchOn;
            var isSwitchOff = settingData.Id == SettingId.ThresholdSwitchOff;
            // Both thresholds are edited in lux, from the ThresholdRange list. The entry cast
            // requires a ThresholdSetting entry.
            if (settingData is ISettingData<double> doubleDat && (isSwitchOn || isSwitchOff))
            {
                var thresholdEntry = (SettingEntry<ThresholdSetting>)settingEntry;
                vm.Title = settingData.Name;
                
                vm.Add(_i18n.Get("settingLx"), ThresholdRange().ToList(), doubleDat.Value);
                vm.ApplyValues = v => doubleDat.Value = (double)v[0];
                vm.AdjustValues = v =>
                {
                    var threshold = (double)v[0];
                    // Values above 400 only trigger an informational toast; the selection is not
                    // changed.
                    if (threshold > 400)
                    {
                        _viewService.ToastFromResource("message_exactswitchingtimers");
                    }

                    // The other threshold is read when AdjustValues runs, not when the picker is
                    // built, so it reflects the latest stored value. Switch-on may not exceed
                    // switch-off, and switch-off may not fall below switch-on; either violation
                    // snaps to the other threshold.
                    if (isSwitchOn)
                    {
                        var switchOff = thresholdEntry.Value.SwitchOff.Value;
                        if (threshold > switchOff)
                        {
                            _viewService.ToastFromResource("message_switchoffmustbegreater");
                            return new List<object>{switchOff};
                        }
                    }
                    else
                    {
                        var switchOn = thresholdEntry.Value.SwitchOn.Value;
                        if (threshold < switchOn)
                        {
                            _viewService.ToastFromResource("message_switchoffmustbegreater");
                            return new List<object> { switchOn };
                        }
                    }

                    return null;
                };
            }
        }

        /// <summary>
        /// Yields a coarse, roughly logarithmic lux scale from 1 to 100000. The step is 0.5 below
        /// 10, 5 below 100, 50 below 1000, 500 below 10000, and then 5000. Example trace: 9.5 steps
        /// to 10, 10 steps to 15, and 100000 is the last value yielded before 105000 ends the loop.
        /// There are 91 values in total. The half steps stay exact in double arithmetic.
        /// </summary>
        private static IEnumerable<double> ThresholdRange()
        {
            double i = 1;
            while (i <= 100000)
            {
                yield return i;

                if (i < 10)
                    i += 0.5;
                else if (i < 100)
                    i += 5;
                else if (i < 1000)
                    i += 50;
                else if (i < 10000)
                    i += 500;
                else
                    i += 5000;
            }
        }

        private void GetChannelChangeType(ValuePickerViewModel vm, ISettingData settingData)
        {
            if (settingData is ISettingData<ChangeChannelType> channelChangeTypeData)
            {
                vm.Title = settingData.Name;

                var value = channelChangeTypeData.Value;
                // Undefined is excluded, and labels come from "settingValue" plus the enum name.
                vm.Add(string.Empty,
                    Enum.GetValues(typeof(ChangeChannelType)).Cast<ChangeChannelType>().Where(c => c != ChangeChannelType.Undefined).ToList(), value,
                    x => _i18n.Get("settingValue" + x));
                vm.ApplyValues = v => channelChangeTypeData.Value = (ChangeChannelType)v[0];
            }
        }

        private void GetOffsetType(ValuePickerViewModel vm, ISettingData settingData, SettingEntries settings)
        {
            if (settingData is ISettingData<OffsetType> offsetTypeData)
            {
                vm.Title = settingData.Name;

                var value = offsetTypeData.Value;
                vm.Add(string.Empty,
                    Enum.GetValues(typeof(OffsetType)).Cast<OffsetType>().Distinct().ToList(), value,
                    x => _i18n.Get("setting" + x));
                // Changing the offset type also changes the columns and limits GetTimeZone uses
                // for Offset. Every sunrise/sunset entry's offsets are therefore reset to the
                // default for the new type. Channel 2 is reset only when present, and each entry
                // is applied right away.
                vm.ApplyValues = v =>
                {
                    var offsetType = (OffsetType)v[0];

                    offsetTypeData.Value = offsetType;

                    var defaultOffset = offsetType == OffsetType.Angle ? AstroCalculator.DefaultOffsetAngle : AstroCalculator.DefaultOffsetTime;
                    foreach (var e in settings.OfType<SettingEntry<SunsetSunriseSetting>>())
                    {
                        e.Value.Channel1.Value.Offset.Value = new TimeZone(defaultOffset);

                        if (e.Value.Channel2 != null)
                        {
                            e.Value.Channel2.Value.Offset.Value = new TimeZone(defaultOffset);
                        }

                        e.Apply();
                    }
                };
            }
        }

        /// <summary>
        /// Formats the expert-mode notice with the localized name of the column that is hidden
        /// outside expert mode.
        /// </summary>
        private string GetExpertModeMessage(string name)
        {
            return _i18n.GetFormat(@"message_settingOnlyAvailableInExpertMode", _i18n.Get(name));
        }
    }
}
