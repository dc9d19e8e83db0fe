/*
 * Base for settings screens. It turns one setting node into the child entries shown when the user
 * drills into it. GetSubSettings pairs the parent with the children from GetSubSettingsChildren,
 * and an id with no matching case gives an empty child list. Location is browsed by depth:
 * countries, then the default city, then custom cities. A country expands to its cities. For
 * summer time, the last expanded setting is remembered, so changing its year moves both dates into
 * that year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Bindings;
using AlnoNo.Components.Settings;
using AlnoNo.Components.Settings.Types;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Database.Entities;
using AlnoNo.Services;

namespace AlnoNo.ViewModels.Settings
{
    public abstract class SettingsViewModel : ViewModelBase
    {
        private readonly ICityAndCountryService _cityAndCountryService;
        private readonly II18NService _i18nService;
        /// <summary>
        /// Assigned whenever SummerTime children are enumerated and read by the year-change
        /// handler. It stays null until then.
        /// </summary>
        private SummerTimeSetting summerTimeSetting;

        protected SettingsViewModel(ICityAndCountryService cityAndCountryService, II18NService i18NService)
        {
            _cityAndCountryService = cityAndCountryService;
            _i18nService = i18NService;
            // Deletion is allowed only for a non-null city not flagged as the default location.
            // That flag is set while custom cities are enumerated at depth 2.
            DeleteCustomCityCommand = new Command<City>(OnDeleteCustomCity, c => c != null && !c.IsDefaultLocation);
        }

        public abstract bool IsExpertMode { get; }

        public abstract bool IsShowHeaders { get; }

        public abstract SettingEntries Settings { get; protected set; }

        public Command SettingsChangedCommand { get; protected set; }
        
        public Command<City> DeleteCustomCityCommand { get; }
        
        public abstract City DefaultLocation { get; protected set; }

        public Stack<SubSettingEntries> SubSettings { get; } = new Stack<SubSettingEntries>();

        /// <summary>
        /// depth matters only for Location nodes and is ignored for every other id.
        /// </summary>
        public SubSettingEntries GetSubSettings(ISettingData settingData, int depth = 0)
        {
            // The child method is an iterator, so none of its casts, subscriptions or flag changes
            // happen until ToList below enumerates it.
            IEnumerable<ISettingData> entries = GetSubSettingsChildren(settingData, depth);
            if (entries is null)
            {
                return null;
            }
            
            return new SubSettingEntries()
            {
                Parent = settingData,
                Children = entries.ToList()
            };
        }

        /// <summary>
        /// Each case casts settingData to the shape expected for its id. A node of another type
        /// throws InvalidCastException during enumeration, not at this call.
        /// </summary>
        private IEnumerable<ISettingData> GetSubSettingsChildren(ISettingData settingData, int depth = 0)
        {
            switch (settingData.Id)
            {
                case SettingId.Astro:
                {
                    // Yields three children in display order: longitude, latitude, time zone.
                    var astroSetting = ((SettingEntry<AstroSetting>) settingData).GetValue().Value;

                    yield return astroSetting.Longitude;
                    yield return astroSetting.Latitude;
                    yield return astroSetting.TimeZone;

                    break;
                }
                
                case SettingId.Location:
                {
                    // Depth 0 lists countries, 1 the default city and 2 the custom cities. Any
                    // other depth yields nothing.
                    switch (depth)
                    {
                        // Country
                        case 0:
                        {
                            List<Country> countries = _cityAndCountryService.GetCountries();
                            foreach (var country in countries)
                            {
                                // Countries use SelectType.Navigate so they can be opened further,
                                // while every city entry uses SelectType.None.
                                yield return country.AsData(SettingId.Country, SelectType.Navigate, ChangeType.Normal, asText: _ => country.Name);
                            }
                            
                            break;
                        }
                        
                        // Default
                        case 1:
                        {
                            if (DefaultLocation != null)
                            {
                                // Yields nothing when no default location is set, so this depth
                                // can be empty.
                                yield return DefaultLocation.AsData(SettingId.City, SelectType.None, ChangeType.Normal, asText: _ => DefaultLocation.ToString());
                            }

                            break;
                        }
                        
                        // Custom
                        case 2:
                        {
                            List<City> citiesCustom = _cityAndCountryService.GetCustomCities();
                            foreach (var cityCustom in citiesCustom)
                            {
                                // Marks the custom city whose Id matches the default location,
                                // which makes DeleteCustomCityCommand refuse it.
                                if (DefaultLocation?.Id == cityCustom.Id)
                                {
                                    cityCustom.IsDefaultLocation = true;
                                }

                                yield return cityCustom.AsData(SettingId.City, SelectType.None, ChangeType.Normal, asText: _ => cityCustom.ToString());
                            }

                            break;
                        }
                    }

                    break;
                }
                    
                case SettingId.Country:
                {
                    // A Country node is read as SettingData<Country> and its value taken directly,
                    // unlike the SettingEntry casts elsewhere.
                    var country = ((SettingData<Country>) settingData).Value;

                    foreach (var city in country.Cities.CityList)
                    {
                        yield return city.AsData(SettingId.City, SelectType.None, ChangeType.Normal, asText: _ => city.Name);
                    }

                    break;
                }

                case SettingId.CyclicSwitching:
                {
                    var cyclicSwitchingSetting = ((SettingEntry<CyclicSwitchingSetting>) settingData).GetValue().Value;

                    // A header comes before channel 1's mode, period and pulse. The braces scope c
                    // so it can be declared again for channel 2. A one-channel setting yields 4
                    // items and a two-channel setting yields 8.
                    yield return new SettingsHeader(_i18nService.Get("settingChannel1"));
                    {
                        var c = cyclicSwitchingSetting.Channel1.Value;
                        yield return c.Mode;
                        yield return c.Period;
                        yield return c.Pulse;
                    }

                    // Channel 2's header and entries are added only when that channel exists.
                    if (cyclicSwitchingSetting.Channel2 != null)
                    {
                        yield return new SettingsHeader(_i18nService.Get("settingChannel2"));
                        
                        var c = cyclicSwitchingSetting.Channel2.Value;
                        yield return c.Mode;
                        yield return c.Period;
                        yield return c.Pulse;
                    }
                    
                    break;
                }

                case SettingId.ControlInput:
                {
                    var controlSettings = ((SettingEntry<ControlInputSetting>) settingData).GetValue().Value;

                    yield return controlSettings.Function;
                    yield return controlSettings.Delay;

                    break;
                }

                case SettingId.HolidayPeriod:
                {
                    var holidayTimeSetting = ((SettingEntry<HolidayTimeSetting>) settingData).GetValue().Value;

                    yield return holidayTimeSetting.Mode;
                    yield return holidayTimeSetting.FromDate;
                    yield return holidayTimeSetting.ToDate;
                    yield return holidayTimeSetting.Program;
                    
                    break;
                }
                    
                case SettingId.SummerTime:
                {
                    summerTimeSetting = ((SettingEntry<SummerTimeSetting>) settingData).GetValue().Value;
                    // Removing before adding leaves a single handler on this Year even when the
                    // node is expanded repeatedly.
                    summerTimeSetting.Year.ValueChanged -= OnSummerTimeYearValueChanged;
                    summerTimeSetting.Year.ValueChanged += OnSummerTimeYearValueChanged;
                    
                    yield return summerTimeSetting.Type;
                    yield return summerTimeSetting.Year;
                    
                    yield return summerTimeSetting.FromDate;
                    yield return summerTimeSetting.ToDate;
                    
                    break;
                }
                    
                case SettingId.Sunset:
                case SettingId.Sunrise:
                {
                    // Sunset and Sunrise share this layout: early and late limits, then
                    // per-channel entries. One channel yields 2 + 1 + 4 = 7 items, and a second
                    // channel adds 5 more.
                    var sunsetSunriseSetting = ((SettingEntry<SunsetSunriseSetting>)settingData).GetValue().Value;
                    yield return sunsetSunriseSetting.Early;
                    yield return sunsetSunriseSetting.Late;
                    
                    yield return new SettingsHeader(_i18nService.Get("settingChannel1"));
                    {
                        var c = sunsetSunriseSetting.Channel1.Value;
                        yield return c.Early;
                        yield return c.Late;
                        yield return c.Offset;
                        yield return c.CorrectionMinute;
                    }

                    if (sunsetSunriseSetting.Channel2 != null)
                    {
                        yield return new SettingsHeader(_i18nService.Get("settingChannel2"));
                        
                        var c = sunsetSunriseSetting.Channel2.Value;
                        yield return c.Early;
                        yield return c.Late;
                        yield return c.Offset;
                        yield return c.CorrectionMinute;
                    }
                    
                    break;
                }
                
                case SettingId.Threshold:
                {
                     var thresholdSetting = ((SettingEntry<ThresholdSetting>) settingData).GetValue().Value;

                    yield return thresholdSetting.SwitchOff;
                    yield return thresholdSetting.SwitchOn;
                     
                    break;
                }
            }
        }

        /// <summary>
        /// Moves both summer-time dates into the newly chosen year, keeping their month and day. It
        /// does nothing until a SummerTime node has been expanded.
        /// </summary>
        private void OnSummerTimeYearValueChanged(ISettingData settingData)
        {
            if (summerTimeSetting is null)
            {
                return;
            }
            
            var year = settingData as SettingData<int>;
            var from = summerTimeSetting.FromDate;
            var to = summerTimeSetting.ToDate;

            // Only the year changes. Day 29 of month 2 moved into a non-leap year makes the
            // DateTime constructor throw.
            from.Value = new DateTime(year, from.Value.Month, from.Value.Day);
            to.Value = new DateTime(year, to.Value.Month, to.Value.Day);
        }
        
        private void OnDeleteCustomCity(City city)
        {
            // Deletion is left entirely to the service. No displayed list is rebuilt here.
            _cityAndCountryService.DeleteCity(city);
        }
    }
}
