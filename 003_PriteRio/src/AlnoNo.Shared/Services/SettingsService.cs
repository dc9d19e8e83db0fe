/*
 * Keeps app settings in the database's settings table under string ids. Each property loads its
 * value lazily on first read, caches it, and writes it back when set to a new value.
 * UpdateSettings fills a SettingsModel in two stages: an optional city first sets location, time
 * zone and summer time fields, and then, for clocks that can do astro, those fields feed the
 * sunrise and sunset calculation. Because of that order, the city fields must be in place before
 * the astro part reads them.
 */
using System;
using System.Linq;
using AlnoNo.Components;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Components.Astro;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Database;
using AlnoNo.Database.Entities;

namespace AlnoNo.Services
{
    /// <summary>
    /// Manages application-level settings stored in the database
    /// </summary>
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Creates the calculator and the summer time provider; the public constructor chains here,
        /// so both are set on every instance.
        /// </summary>
        private SettingsService()
        {
            _astroCalculator = new AstroCalculator();
            _dstProvider = new DaylightSavingTimeProvider();
        }

        public SettingsService(ICityAndCountryService cityAndCountryService, 
            IDatabaseEngine databaseEngine,
            IViewService viewService) : this()
        {
            _cityAndCountryService = cityAndCountryService;
            _databaseEngine = databaseEngine;
            _viewService = viewService;
        }

        /// <summary>
        /// Used when no city id is stored, and as a second lookup when the stored id finds no city.
        /// </summary>
        private const string DefaultCityId = "75";
        private readonly ICityAndCountryService _cityAndCountryService;
        private readonly IDatabaseEngine _databaseEngine;
        private readonly IViewService _viewService;
        private readonly AstroCalculator _astroCalculator;
        private readonly DaylightSavingTimeProvider _dstProvider;

        /// <summary>
        /// A null or valueless field means the setting has not been loaded yet; the Load methods
        /// rely on this.
        /// </summary>
        private City _city;
        private bool? _isAskBeforePastePrograms;
        private SettingRestoreBluetoothList _restoreBluetoothItems;

        /// <inheritdoc />
        public City City
        {
            set
            {
                // Assigning the same instance skips the save, while an equal but different
                // instance is saved. Setting null clears the cache, so the next read loads from
                // the database again.
                if (ReferenceEquals(_city, value)) return;
                _city = value;
                SaveCity();
            }
            get
            {
                LoadCity();
                return _city;
            }
        }

        /// <inheritdoc />
        public bool IsAskBeforePastePrograms
        {
            set
            {
                // While the cache is still empty, null never equals the new value, so the first
                // set always saves.
                if (_isAskBeforePastePrograms == value) return;
                _isAskBeforePastePrograms = value;
                SaveAskBeforePastePrograms();
            }
            get
            {
                LoadAskBeforePastePrograms();
                // LoadAskBeforePastePrograms always leaves a value, so .Value does not throw here.
                return _isAskBeforePastePrograms.Value;
            }
        }

        /// <inheritdoc />
        public SettingRestoreBluetoothList RestoreBluetoothItems
        {
            get
            {
                LoadRestoreBluetoothItems();
                return _restoreBluetoothItems;
            }
        }

        /// <inheritdoc />
        public SettingsModel UpdateSettings(SettingsModel settings)
        {
            // With no city, only the astro stage runs, on the fields already in settings.
            return UpdateSettings(settings, null);
        }

        /// <inheritdoc />
        public SettingsModel UpdateSettings(SettingsModel settings, City city)
        {
            // Legacy EfW processing from push program
            if (!(city is null))
            {
                // Location, time zone and summer time are copied from the city only when one is
                // given.
                settings.LocationName = city.ToString();
                settings.LocationCity = city;
                settings.SummerTimeType = city.SummertimeType.ToSummerTimeType();

                // Summer time dates are worked out for the current local year.
                settings.SummerTimeYear = DateTime.Now.Year;
                switch (settings.SummerTimeType)
                {
                    // Only the day and month of the provider's dates are kept; the year stays in
                    // SummerTimeYear.
                    case SummerTimeType.StartLastSundayInMarchEndLastSundayInOctober:
                        {
                            var europeDst = _dstProvider.ForEurope(settings.SummerTimeYear);
                            settings.SummerTimeFromDay = europeDst.From.Day;
                            settings.SummerTimeFromMonth = europeDst.From.Month;
                            settings.SummerTimeToDay = europeDst.To.Day;
                            settings.SummerTimeToMonth = europeDst.To.Month;
                            break;
                        }
                    case SummerTimeType.StartSecondSundayInMarchEndFirstSundayInNovember:
                        {
                            var usaDst = _dstProvider.ForUSA(settings.SummerTimeYear);
                            settings.SummerTimeFromDay = usaDst.From.Day;
                            settings.SummerTimeFromMonth = usaDst.From.Month;
                            settings.SummerTimeToDay = usaDst.To.Day;
                            settings.SummerTimeToMonth = usaDst.To.Month;
                            break;
                        }
                    // For individual summer time the city supplies its own start and end day and
                    // month.
                    case SummerTimeType.Individually:
                        settings.SummerTimeFromDay = city.SummertimeFromDay;
                        settings.SummerTimeFromMonth = city.SummertimeFromMonth;
                        settings.SummerTimeToDay = city.SummertimeToDay;
                        settings.SummerTimeToMonth = city.SummertimeToMonth;
                        break;
                    // Any other type gets 1 January for both ends, so the later DateTime
                    // construction still has valid values.
                    default:
                        settings.SummerTimeFromDay = 1;
                        settings.SummerTimeFromMonth = 1;
                        settings.SummerTimeToDay = 1;
                        settings.SummerTimeToMonth = 1;
                        break;
                }

                // Outside expert mode the minute parts of the position are zeroed, keeping whole
                // degrees only.
                var isExpertMode = settings.ExpertModeActive != 0;

                settings.Width = city.Width;
                settings.WidthMinute = isExpertMode ? city.WidthMinute : 0;
                // Direction flags are reduced to 0 or 1, whatever the city holds.
                settings.NorthSouth = city.NorthSouth == 0 ? 0 : 1;
                settings.Length = city.Length;
                settings.LengthMinute = isExpertMode ? city.LengthMinute : 0;
                settings.EastWest = city.EastWest == 0 ? 0 : 1;
                settings.TimezoneHour = city.TimezoneHour;
                settings.TimezoneMinute = city.TimezoneMinute;
                settings.TimezoneEastWest = city.TimezoneEastWest == 0 ? 0 : 1;
            }

            // Clocks that cannot do astro keep their sunrise and sunset fields unchanged.
            if (settings.ClockType.CanAstro())
            {
                // Degrees and minutes are combined and negated when the flag is nonzero: Length
                // 13, LengthMinute 30 and EastWest 0 give 13.5, and EastWest 1 gives -13.5. Time
                // zone hour 1 with minute 30 gives 1.5 in the same way. The summer dates must be
                // valid, or the DateTime constructor throws.
                var parameter = new AstroParameter
                {
                    Length = ((settings.EastWest != 0 ? -1 : 1) * (settings.Length + settings.LengthMinute / 60.0)),
                    Width = ((settings.NorthSouth != 0 ? -1 : 1) * (settings.Width + settings.WidthMinute / 60.0)),
                    Summer = settings.SummerTimeType == SummerTimeType.None ? null : new AstroSummer
                    {
                        Start = new DateTime(settings.SummerTimeYear, settings.SummerTimeFromMonth,
                            settings.SummerTimeFromDay),
                        End = new DateTime(settings.SummerTimeYear, settings.SummerTimeToMonth,
                            settings.SummerTimeToDay)
                    },
                    TimeZone =
                        ((settings.TimezoneEastWest != 0 ? -1 : 1) * (settings.TimezoneHour + settings.TimezoneMinute / 60.0)),
                    OffsetType = settings.OffsetType
                };

                // Twilight applies the same default offset to both sunrise and sunset in this
                // first calculation.
                if (settings.OffsetType == OffsetType.Twilight)
                {
                    var offsetAngle = AstroCalculator.TimeToDouble(AstroCalculator.DefaultOffsetAngle) * 60;
                    parameter.SunsetOffset = offsetAngle;
                    parameter.SunriseOffset = offsetAngle;
                }

                // This first run gives the base yearly earliest and latest times, stored with
                // their full dates.
                var data = _astroCalculator.GetAstroMinMax(parameter);

                var sunriseEarlyTime = data.Sunrise.Earliest;
                settings.SunriseEarlyYear = sunriseEarlyTime.Year;
                settings.SunriseEarlyMonth = sunriseEarlyTime.Month;
                settings.SunriseEarlyDay = sunriseEarlyTime.Day;
                settings.SunriseEarlyHour = sunriseEarlyTime.Hour;
                settings.SunriseEarlyMinute = sunriseEarlyTime.Minute;

                var sunriseLateTime = data.Sunrise.Latest;
                settings.SunriseLateYear = sunriseLateTime.Year;
                settings.SunriseLateMonth = sunriseLateTime.Month;
                settings.SunriseLateDay = sunriseLateTime.Day;
                settings.SunriseLateHour = sunriseLateTime.Hour;
                settings.SunriseLateMinute = sunriseLateTime.Minute;

                var sunsetEarlyTime = data.Sunset.Earliest;
                settings.SunsetEarlyYear = sunsetEarlyTime.Year;
                settings.SunsetEarlyMonth = sunsetEarlyTime.Month;
                settings.SunsetEarlyDay = sunsetEarlyTime.Day;
                settings.SunsetEarlyHour = sunsetEarlyTime.Hour;
                settings.SunsetEarlyMinute = sunsetEarlyTime.Minute;

                var sunsetLateTime = data.Sunset.Latest;
                settings.SunsetLateYear = sunsetLateTime.Year;
                settings.SunsetLateMonth = sunsetLateTime.Month;
                settings.SunsetLateDay = sunsetLateTime.Day;
                settings.SunsetLateHour = sunsetLateTime.Hour;
                settings.SunsetLateMinute = sunsetLateTime.Minute;

                // Channel 0 reads and writes the plain fields, and every later channel uses the
                // fields ending in 2.
                var clockChannelCount = settings.ClockType.GetClockChannelCount();
                for (int i = 0; i < clockChannelCount; i++)
                {
                    double sunsetOffset;
                    double sunriseOffset;
                    int sunriseCorrection;
                    int sunsetCorrection;

                    if (i == 0)
                    {
                        // The offset is in minutes and is negative when the plus-minus flag is
                        // nonzero: hour 1, minute 15 and flag 1 give -75.
                        sunsetOffset = (settings.SunsetOffsetPlusMinus != 0 ? -1 : 1) *
                                       (settings.SunsetOffsetHour * 60 + settings.SunsetOffsetMinute);
                        sunriseOffset = (settings.SunriseOffsetPlusMinus != 0 ? -1 : 1) *
                                        (settings.SunriseOffsetHour * 60 + settings.SunriseOffsetMinute);
                        sunriseCorrection = settings.SunriseCorrectFactor;
                        sunsetCorrection = settings.SunsetCorrectFactor;
                    }
                    else
                    {
                        sunsetOffset = (settings.SunsetOffsetPlusMinus2 != 0 ? -1 : 1) *
                                       (settings.SunsetOffsetHour2 * 60 + settings.SunsetOffsetMinute2);
                        sunriseOffset = (settings.SunriseOffsetPlusMinus2 != 0 ? -1 : 1) *
                                        (settings.SunriseOffsetHour2 * 60 + settings.SunriseOffsetMinute2);
                        sunriseCorrection = settings.SunriseCorrectFactor2;
                        sunsetCorrection = settings.SunsetCorrectFactor2;
                    }

                    // A channel is recalculated only when it has an offset or a correction;
                    // offsets smaller than float.Epsilon count as zero.
                    if (Math.Abs(sunsetOffset) > float.Epsilon || Math.Abs(sunriseOffset) > float.Epsilon || sunsetCorrection != 0 ||
                        sunriseCorrection != 0)
                    {
                        // All four values are assigned on every recalculation, so a channel never
                        // keeps the previous channel's offsets on the shared parameter.
                        parameter.SunsetOffset = sunsetOffset;
                        parameter.SunriseOffset = sunriseOffset;
                        parameter.SunsetCorrection = sunsetCorrection;
                        parameter.SunriseCorrection = sunriseCorrection;

                        // Only hours and minutes of these results are stored, as the switch times
                        // for this channel.
                        data = _astroCalculator.GetAstroMinMax(parameter);

                        sunriseEarlyTime = data.Sunrise.Earliest;
                        sunriseLateTime = data.Sunrise.Latest;
                        sunsetEarlyTime = data.Sunset.Earliest;
                        sunsetLateTime = data.Sunset.Latest;

                        if (i == 0)
                        {
                            settings.SunsetSwitchEarlyHour = sunsetEarlyTime.Hour;
                            settings.SunsetSwitchEarlyMinute = sunsetEarlyTime.Minute;
                            settings.SunsetSwitchLateHour = sunsetLateTime.Hour;
                            settings.SunsetSwitchLateMinute = sunsetLateTime.Minute;
                            settings.SunriseSwitchEarlyHour = sunriseEarlyTime.Hour;
                            settings.SunriseSwitchEarlyMinute = sunriseEarlyTime.Minute;
                            settings.SunriseSwitchLateHour = sunriseLateTime.Hour;
                            settings.SunriseSwitchLateMinute = sunriseLateTime.Minute;
                        }
                        else
                        {
                            settings.SunsetSwitchEarlyHour2 = sunsetEarlyTime.Hour;
                            settings.SunsetSwitchEarlyMinute2 = sunsetEarlyTime.Minute;
                            settings.SunsetSwitchLateHour2 = sunsetLateTime.Hour;
                            settings.SunsetSwitchLateMinute2 = sunsetLateTime.Minute;
                            settings.SunriseSwitchEarlyHour2 = sunriseEarlyTime.Hour;
                            settings.SunriseSwitchEarlyMinute2 = sunriseEarlyTime.Minute;
                            settings.SunriseSwitchLateHour2 = sunriseLateTime.Hour;
                            settings.SunriseSwitchLateMinute2 = sunriseLateTime.Minute;
                        }
                    }
                    else
                    {
                        // With no offset or correction, the switch times copy the base times from
                        // the first calculation.
                        if (i == 0)
                        {
                            settings.SunsetSwitchEarlyHour = settings.SunsetEarlyHour;
                            settings.SunsetSwitchEarlyMinute = settings.SunsetEarlyMinute;
                            settings.SunsetSwitchLateHour = settings.SunsetLateHour;
                            settings.SunsetSwitchLateMinute = settings.SunsetLateMinute;
                            settings.SunriseSwitchEarlyHour = settings.SunriseEarlyHour;
                            settings.SunriseSwitchEarlyMinute = settings.SunriseEarlyMinute;
                            settings.SunriseSwitchLateHour = settings.SunriseLateHour;
                            settings.SunriseSwitchLateMinute = settings.SunriseLateMinute;
                        }
                        else
                        {
                            settings.SunsetSwitchEarlyHour2 = settings.SunsetEarlyHour;
                            settings.SunsetSwitchEarlyMinute2 = settings.SunsetEarlyMinute;
                            settings.SunsetSwitchLateHour2 = settings.SunsetLateHour;
                            settings.SunsetSwitchLateMinute2 = settings.SunsetLateMinute;
                            settings.SunriseSwitchEarlyHour2 = settings.SunriseEarlyHour;
                            settings.SunriseSwitchEarlyMinute2 = settings.SunriseEarlyMinute;
                            settings.SunriseSwitchLateHour2 = settings.SunriseLateHour;
                            settings.SunriseSwitchLateMinute2 = settings.SunriseLateMinute;
                        }
                    }
                }
            }

            // The same instance that was passed in is returned after being changed in place.
            return settings;
        }

        /// <inheritdoc />
        public SettingsModel UpdateSettings(SettingsModel settings, bool isExpertMode)
        {
            // Leaving expert mode zeros the minute parts and correction factors and then runs the
            // astro stage again; entering expert mode only sets the flag.
            settings.ExpertModeActive = isExpertMode ? 1 : 0;
            if (!isExpertMode)
            {
                settings.LengthMinute = 0;
                settings.WidthMinute = 0;
                settings.SunsetCorrectFactor = 0;
                settings.SunriseCorrectFactor = 0;
                settings.SunsetCorrectFactor2 = 0;
                settings.SunriseCorrectFactor2 = 0;
                settings = UpdateSettings(settings);
            }

            return settings;
        }

        /// <summary>
        /// Loads once and then serves the cache. If the default city is not found either, _city
        /// stays null and every later read tries again.
        /// </summary>
        private void LoadCity()
        {
            if (_city != null) return;
            var cityId = _databaseEngine.Settings.Get("CityId")?.Value ?? DefaultCityId;
            _city = _cityAndCountryService.GetCityById(cityId);
            // The default is looked up again only when the stored id differs from it, so a missing
            // default is not looked up twice.
            if (_city == null && cityId != DefaultCityId) _city = _cityAndCountryService.GetCityById(DefaultCityId);
            // Any loaded city is marked as the default location, whether it came from the stored
            // id or from the fallback.
            if (_city != null) _city.IsDefaultLocation = true;
        }

        private void SaveCity()
        {
            // A null city is never written, so the stored id stays as it was.
            if (_city is null) return;
            var entity = new SettingEntity
            {
                Id = "CityId",
                Value = _city.Id
            };
            _databaseEngine.Settings.Save(entity);
        }

        private void LoadAskBeforePastePrograms()
        {
            if (_isAskBeforePastePrograms.HasValue) return;

            // bool.ToString writes "True" or "False", which TryParse reads back. A missing or
            // unreadable value falls through to the default of true.
            if (bool.TryParse(_databaseEngine.Settings.Get("AskBeforePasteProgramsId")?.Value, out var value))
            {
                _isAskBeforePastePrograms = value;
                return;
            }

            _isAskBeforePastePrograms = true;
        }

        private void SaveAskBeforePastePrograms()
        {
            // Nothing is written until a value exists.
            if (!_isAskBeforePastePrograms.HasValue) return;
            var entity = new SettingEntity
            {
                Id = "AskBeforePasteProgramsId",
                Value = _isAskBeforePastePrograms.Value.ToString()
            };
            _databaseEngine.Settings.Save(entity);
        }

        private void LoadRestoreBluetoothItems()
        {
            if (_restoreBluetoothItems != null) return;

            // The value is null when no row is stored; SettingRestoreBluetoothList.Load receives
            // it as is.
            var value = _databaseEngine.Settings.Get("RestoreBluetoothItemsId")?.Value;
            // The list is given SaveRestoreBluetoothItems as its save action, and whatever
            // SetSaveAction returns becomes the cached list.
            _restoreBluetoothItems = SettingRestoreBluetoothList.Load(value).SetSaveAction(SaveRestoreBluetoothItems);
        }

        private void SaveRestoreBluetoothItems()
        {
            // Before the list is loaded there is nothing to save.
            if (_restoreBluetoothItems == null) return;
            var entity = new SettingEntity
            {
                Id = "RestoreBluetoothItemsId",
                Value = _restoreBluetoothItems?.ToString() ?? string.Empty
            };
            // The list's ToString output is stored under "RestoreBluetoothItemsId", the same id
            // that LoadRestoreBluetoothItems reads.
            _databaseEngine.Settings.Save(entity);
        }
    }
}
