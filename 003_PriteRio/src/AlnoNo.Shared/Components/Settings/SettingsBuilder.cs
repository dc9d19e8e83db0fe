/*
 * Turns a device's SettingsModel into a SettingEntries collection for a settings screen, with one
 * entry for each capability that the ClockSettings flags allow. Each entry pairs a getter lambda
 * and a setter lambda. The getter rebuilds nested SettingData values from the model every time it
 * is called. The setter writes edited values back into that same model object, and some setters
 * also call ISettingsService or refresh the whole collection. Names and text summaries come from
 * II18NService keys made of a fixed prefix plus an enum member name. All lambdas from one Build
 * call capture the same model instance, so a change made through one entry is visible to the
 * getters of the others.
 */
using System;
using System.Text;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Xml.Models;
using AlnoNo.Services;
using AlnoNo.Components.Settings.Types;
using AlnoNo.Core;
using TimeZone = AlnoNo.Components.Settings.Types.TimeZone;

namespace AlnoNo.Components.Settings
{
	/// <summary>
	/// Holds only services and a DST provider, no per-build state; every Build call creates a fresh
	/// collection bound to the model passed in.
	/// </summary>
	public class SettingsBuilder
	{
		/// <summary>
		/// Used by the summer time entry to get European start and end dates for a year when the
		/// type is Automatic or no usable custom dates are stored.
		/// </summary>
		private readonly DaylightSavingTimeProvider _dstProvider;
		private readonly II18NService				_i18nService;
		/// <summary>
		/// Used only by the location getter, to derive a city when the model holds none.
		/// </summary>
		private readonly ICityAndCountryService		_cityAndCountryService;
		/// <summary>
		/// Persists model changes for the location, astro, sunset, sunrise and expert mode entries.
		/// </summary>
		private readonly ISettingsService			_settingsService;

		/// <summary>
		/// Threshold values are stored in the model as strings. Parsing and printing them with
		/// de-DE uses a comma as the decimal separator, so 5.5 is written as "5,5" and read back as
		/// 5.5 whatever the current thread culture is.
		/// </summary>
		private static readonly System.Globalization.CultureInfo GermanCultureInfo = new System.Globalization.CultureInfo("de-DE");


		/// <summary>
		/// The public constructor chains here through this(), so the DST provider is created before
		/// the services are assigned.
		/// </summary>
		private SettingsBuilder()
		{
			_dstProvider = new DaylightSavingTimeProvider();
		}

		/// <summary>
		/// Stores the services as given. The i18n service supplies names and texts for every entry.
		/// </summary>
		public SettingsBuilder(II18NService i18nService, ICityAndCountryService cityAndCountryService, ISettingsService settingsService)
			: this()
		{
			_i18nService = i18nService;
			_cityAndCountryService = cityAndCountryService;
			_settingsService = settingsService;
		}

		/// <summary>
		/// Builds a collection of all available settings for the clock.
		/// </summary>
		/// <param name="clockType">The type of the devices clock.</param>
		/// <param name="m">The current settings of the device.</param>
		/// <returns>A collection of all available settings.</returns>
		public SettingEntries Build(ClockType clockType, SettingsModel m)
		{
			// Maps the clock type to its capability flags through GetClockSettings and delegates
			// to the overload below.
			return Build(clockType.GetClockSettings(), m);
		}

		/// <summary>
		/// Builds a collection of all available settings for the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		/// <returns>A collection of all available settings.</returns>
		public SettingEntries Build(ClockSettings clockSettings, SettingsModel m)
		{
			// Entries are appended in the fixed order of the calls below. Each builder returns
			// null when the device lacks the matching capability, and that result is handed to
			// AddIfNotNull.
			SettingEntries entries = new SettingEntries();

			// Location and astro receive the collection itself so their setters can call Refresh.
			// Build never calls Refresh; only those setter lambdas do.
			entries.AddIfNotNull(BuildLocationEntry(clockSettings, m, entries));
			// Astro is built when the device supports either astro or lux, while sunset and
			// sunrise below need the astro flag itself.
			entries.AddIfNotNull(BuildAstro(clockSettings, m, entries));
			entries.AddIfNotNull(BuildSummerTimeEntry(clockSettings, m));
			entries.AddIfNotNull(BuildThreshold(clockSettings, m));
			entries.AddIfNotNull(BuildSunset(clockSettings, m));
			entries.AddIfNotNull(BuildSunrise(clockSettings, m));
			entries.AddIfNotNull(BuildExpertModeEntry(clockSettings, m));
			entries.AddIfNotNull(BuildHolidayTimeEntry(clockSettings, m));
			entries.AddIfNotNull(BuildOffsetTimeEntry(clockSettings, m));
			entries.AddIfNotNull(BuildControlInput(clockSettings, m));
			entries.AddIfNotNull(BuildSynchronization(clockSettings, m));
			entries.AddIfNotNull(BuildRandom(clockSettings, m));
			entries.AddIfNotNull(BuildCyclicSwitching(clockSettings, m));
			entries.AddIfNotNull(BuildChangeChannel(clockSettings, m));
			// Delay comes last; building it can write a default delay into the model.
			entries.AddIfNotNull(BuildDelay(clockSettings, m));

			return entries;
		}

		/// <summary>
		/// Builds the default settings entry for the location of the clock.
		/// </summary>
		/// <param name="get">The getter function.</param>
		/// <param name="set">The setter function.</param>
		public SettingEntry BuildDefaultLocationEntry(Func<City> get, Action<City> set)
		{
			// The getter calls get() every time, so the entry reflects the caller's current city.
			// The formatter is null, and GetName supplies the name for the data.
			var result = new SettingEntry<City>(() => get().AsData(SettingId.Location, SelectType.None, ChangeType.Normal, null, GetName), set, false);
			// A null city returned by get is shown as the localized "settingValueNone" text.
			result.AsText = () =>
			{
				var location = (City)result.GetValue();
				if (location == null)
					return _i18nService.Get("settingValueNone");
				return location.ToString();
			};
			// Uses the "settingDefault" key prefix; BuildLocationEntry overwrites this with the
			// regular "setting" name for the device-specific entry.
			result.Name = GetDefaultName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the default settings entry for asking to adopt copied programs to another device.
		/// </summary>
		/// <param name="get">The getter function.</param>
		/// <param name="set">The setter function.</param>
		public SettingEntry BuildAskBeforePastePrograms(Func<bool> get, Action<bool> set)
		{
			// Shown as a switch. The set action is passed through unchanged, so storing the flag
			// is left to the caller.
			var result = new SettingEntry<bool>(() => get().AsData(SettingId.AskBeforePastePrograms, SelectType.Switch, ChangeType.Normal, null, GetName), set, false);
			// Uses on/off wording, unlike the active/passive wording of the device flags.
			result.AsText = () => FormatOnOff(result.GetValue());
			result.Name = GetName(result.Id);

			return result;
		}

		#region Build Entry Methods

		/// <summary>
		/// Builds the specific settings entry for the location of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		/// <param name="entries">The collection of entries that is refreshed after a change.</param>
		private SettingEntry BuildLocationEntry(ClockSettings clockSettings, SettingsModel m, SettingEntries entries)
		{
			// The entry appears only for devices that can store a location name.
			if (!clockSettings.CanLocationName)
				return null;

			// The getter prefers the city stored in the model and otherwise asks the city service
			// to derive one from the model. The setter lets the settings service apply the city to
			// the model, then refreshes all entries so that any entry reading model fields the
			// service changed is rebuilt.
			var result = BuildDefaultLocationEntry(
				() => m.LocationCity ?? _cityAndCountryService.GetCityFromSettings(m),
				(city) =>
				{
					_settingsService.UpdateSettings(m, city);
					entries.Refresh();
				});
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for the astro of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		/// <param name="entries">The collection of entries that is refreshed after a change.</param>
		private SettingEntry BuildAstro(ClockSettings clockSettings, SettingsModel m, SettingEntries entries)
		{
			// Needed by devices with either astro or lux support.
			if (!clockSettings.CanAstro && !clockSettings.CanLux)
				return null;

			// The getter rebuilds Longitude, Latitude and TimeZone from the model's separate
			// integer fields each time. Any non-zero direction flag counts as true, so EastWest
			// values of 1 and 7 both give true. Seconds are always 0 because only degree and
			// minute fields are read.
			var result = new SettingEntry<AstroSetting>(() => new AstroSetting()
				{
					Longitude = new Longitude(m.Length, m.LengthMinute, 0, m.EastWest != 0).AsData(SettingId.AstroLongitude, SelectType.MultiValue, ChangeType.Normal,
						v => v.Value.Format(_i18nService.Get("settingsAbbrWest"), _i18nService.Get("settingsAbbrEast")), GetName),
					Latitude = new Latitude(m.Width, m.WidthMinute, 0, m.NorthSouth != 0).AsData(SettingId.AstroLatitude, SelectType.MultiValue, ChangeType.Normal,
						v => v.Value.Format(_i18nService.Get("settingsAbbrSouth"), _i18nService.Get("settingsAbbrNorth")), GetName),
					TimeZone = new TimeZone(m.TimezoneHour, m.TimezoneMinute, m.TimezoneEastWest != 0).AsData(SettingId.AstroTimeZone, SelectType.MultiValue, ChangeType.Normal,
							v => v.Value.Format(OffsetType.With2Or4Digits), GetName),
				}.AsData(SettingId.Astro, SelectType.Navigate, ChangeType.Normal, null, GetName),
				(value) =>
				{
					// A null value is ignored, so the model stays untouched and neither
					// persistence nor a refresh happens.
					if(value != null)
					{ 
						// Booleans are written back as 1 or 0, the inverse of the != 0 test in the
						// getter; a stored 7 therefore becomes 1 after the first save.
						m.EastWest = value.Longitude.Value.EastWest ? 1 : 0;
						m.Length = value.Longitude.Value.Degrees;
						m.LengthMinute = value.Longitude.Value.Minutes;
						m.NorthSouth = value.Latitude.Value.NorthSouth ? 1 : 0;
						m.Width = value.Latitude.Value.Degrees;
						m.WidthMinute = value.Latitude.Value.Minutes;
						m.TimezoneHour = value.TimeZone.Value.Hours;
						m.TimezoneMinute = value.TimeZone.Value.Minutes;
						m.TimezoneEastWest = value.TimeZone.Value.PlusMinus ? 1 : 0;

						// Persisting comes only after all nine fields are written, so the service
						// sees one consistent set of coordinates and offset. Refresh then lets the
						// other entries reread the model.
						_settingsService.UpdateSettings(m);
						entries.Refresh();
					}
				}, false);
			// The summary rereads the value through GetValue and repeats the getter's formatting
			// arguments, so the direction abbreviations and offset format have to be changed in
			// both places together. Each line is the formatted value passed to ToString with the
			// setting's localized name.
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					AstroSetting setting = result.GetValue().Value;
					t.Add(setting.Longitude.Value.Format(_i18nService.Get("settingsAbbrWest"), _i18nService.Get("settingsAbbrEast")).ToString(GetName(SettingId.AstroLongitude)));
					t.Add(setting.Latitude.Value.Format(_i18nService.Get("settingsAbbrSouth"), _i18nService.Get("settingsAbbrNorth")).ToString(GetName(SettingId.AstroLatitude)));
					t.Add(setting.TimeZone.Value.Format(OffsetType.With2Or4Digits).ToString(GetName(SettingId.AstroTimeZone)));
					return t.ToString();
				};
			result.Name = GetName(result.Id);

			return result;
		}

        /// <summary>
		/// Builds the specific settings entry for the threshold values of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildThreshold(ClockSettings clockSettings, SettingsModel m)
        {
            if (!clockSettings.CanThresholdValues)
                return null;

            var result = new SettingEntry<ThresholdSetting>(() =>
            {
				double switchOn = Convert.ToDouble(m.ThresholdOn, GermanCultureInfo);
				if (switchOn <= 0)
					switchOn = 5;

				double switchOff = Convert.ToDouble(m.ThresholdOff, GermanCultureInfo);
				if (switchOff <= 0)
					switchOff = 6;

				return new ThresholdSetting()
                    {
                        SwitchOn  = switchOn.AsData(SettingId.ThresholdSwitchOn, SelectType.MultiValue, ChangeType.Normal, null, GetName),
                        SwitchOff = switchOff.AsData(SettingId.ThresholdSwitchOff, SelectType.MultiValue, ChangeType.Normal, null, GetName),
                    }
                    .AsData(SettingId.Threshold, SelectType.Navigate, ChangeType.Normal, null, GetName);
            },
            (value) =>
            {
				// Only the two model strings change here, formatted with de-DE so that 5.5 is
				// stored as "5,5".
				m.ThresholdOn = value.SwitchOn.Value.ToString(GermanCultureInfo);
				m.ThresholdOff = value.SwitchOff.Value.ToString(GermanCultureInfo);
            }, false);
            // The summary lists switch-off before switch-on, each prefixed by its localized label.
            result.AsText = () =>
                {
                    var t = new SettingTextBuilder();
                    ThresholdSetting setting = result.GetValue().Value;
                    t.Add(string.Format("{0}: {1}", _i18nService.Get("settingThresholdSwitchOff"), setting.SwitchOff));
                    t.Add(string.Format("{0}: {1}", _i18nService.Get("settingThresholdSwitchOn"), setting.SwitchOn));

					return t.ToString();
                };

			// The nested values get their own text with the localized lux unit appended, e.g. 5
			// becomes "5" followed by a space and the unit. The value is read back through
			// result.GetValue so the text follows the latest value.
			result.Value.SwitchOn.AsText = () =>
			{
				ThresholdSetting setting = result.GetValue().Value;
				return String.Format("{0} {1}", setting.SwitchOn.Value, _i18nService.Get("settingLx"));
			};

			result.Value.SwitchOff.AsText = () =>
			{
				ThresholdSetting setting = result.GetValue().Value;
				return String.Format("{0} {1}", setting.SwitchOff.Value, _i18nService.Get("settingLx"));
			};

			result.Name = GetName(result.Id);

            return result;
        }


		/// <summary>
		/// Builds the specific settings entry for the summer time of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildSummerTimeEntry(ClockSettings clockSettings, SettingsModel m)
		{
			// The entry is shown only for devices that support summer time.
			if (!clockSettings.CanSummerTime)
				return null;

			// Local helper shared by the getter and setter. A year of zero or below counts as
			// unset and becomes the current year. Automatic is changed to Europe on the model
			// itself, so merely reading the entry changes m.SummerTimeType. Otherwise the stored
			// dates are used when all four month and day fields are positive, and the European
			// rule applies if not. For example, year 0 with all date fields 0 gives the European
			// dates of the current year.
			DaylightSavingTime GetDaylightSavingTime(out int year)
			{
				year = m.SummerTimeYear;
				if (year <= 0)
					year = DateTime.Now.Year;

				DaylightSavingTime result;
				if (m.SummerTimeType == SummerTimeType.Automatic)
				{ 
					m.SummerTimeType = SummerTimeType.Europe;
					result = _dstProvider.ForEurope(year);
				}
				else if (m.SummerTimeFromMonth > 0 && m.SummerTimeFromDay > 0 && m.SummerTimeToMonth > 0 && m.SummerTimeToDay > 0)
					result = new DaylightSavingTime()
					{
						From = new DateTime(year, m.SummerTimeFromMonth, m.SummerTimeFromDay),
						To = new DateTime(year, m.SummerTimeToMonth, m.SummerTimeToDay)
					};
				else
					result = _dstProvider.ForEurope(year);

				return result;
			}

			// Builds the nested data fresh on every call. The year shown is the one returned by
			// GetDaylightSavingTime, not the stored one, so an unset year appears as the current
			// year.
			SettingData<SummerTimeSetting> OnGet()
			{
				var daylightSavingTime = GetDaylightSavingTime(out int year);

				SettingData<SummerTimeSetting> GetSummerTimeSetting()
				{
					// Type text comes from the "summerTimeType" key plus the enum name. Dates are
					// shown without a year and named with the day-month pattern through
					// GetDateName.
					return new SummerTimeSetting()
					{
						Type = m.SummerTimeType.AsData(SettingId.SummerTimeType, SelectType.MultiValue, ChangeType.Normal, (v) => _i18nService.Get("summerTimeType" + v.Value.ToString()),
							GetName),
						Year = year.AsData(SettingId.SummerTimeYear, SelectType.MultiValue, ChangeType.Normal, null, GetName),
						FromDate = daylightSavingTime.From.AsData(SettingId.SummerTimeFromDate, SelectType.DateDayMonth, ChangeType.Normal, x => x.Value.ToShortDateWithoutYearString(), x => GetDateName(x, false)),
						ToDate = daylightSavingTime.To.AsData(SettingId.SummerTimeToDate, SelectType.DateDayMonth, ChangeType.Normal, x => x.Value.ToShortDateWithoutYearString(), x => GetDateName(x, false))
					}.AsData(SettingId.SummerTime, SelectType.Navigate, ChangeType.Normal, null, GetName);
				}

				var summerTimeSetting = GetSummerTimeSetting();

				// These lambdas capture summerTimeSetting and read Type when they are called, so
				// enabling follows the type selected in the data before it is saved. The year is
				// editable for every type except Other and Automatic; the dates only for Manual.
				summerTimeSetting.Value.Year.IsEnabled = () => summerTimeSetting.Value.Type.Value != SummerTimeType.Other && summerTimeSetting.Value.Type.Value != SummerTimeType.Automatic;
				summerTimeSetting.Value.FromDate.IsEnabled = () => summerTimeSetting.Value.Type.Value == SummerTimeType.Manual;
				summerTimeSetting.Value.ToDate.IsEnabled = () => summerTimeSetting.Value.Type.Value == SummerTimeType.Manual;

				return summerTimeSetting;
			}

			// Writes the edited type, year and day/month fields into the model. It then recomputes
			// the period with the getter's rules and pushes the result back into the date data, so
			// the displayed dates match what the model now yields.
			void OnSet(SummerTimeSetting value)
			{
				m.SummerTimeType = (SummerTimeType)value.Type;
				m.SummerTimeYear = (int)value.Year;
				m.SummerTimeFromDay = value.FromDate.Value.Day;
				m.SummerTimeFromMonth = value.FromDate.Value.Month;
				m.SummerTimeToDay = value.ToDate.Value.Day;
				m.SummerTimeToMonth = value.ToDate.Value.Month;

				// The fields written just above come from valid DateTime values, so all four month
				// and day fields are positive here. The stored-date branch therefore applies
				// unless the type is Automatic.
				var daylightSavingTime = GetDaylightSavingTime(out _);
				value.FromDate.SetValue(daylightSavingTime.From, false);
				value.ToDate.SetValue(daylightSavingTime.To, false);
			}

			var result = new SettingEntry<SummerTimeSetting>(OnGet, OnSet, false);
			// For type Other the summary is a single line with the "none" text; otherwise it has
			// four lines for type, year, start and end.
			result.AsText = () =>
				{
					SettingTextBuilder t = new SettingTextBuilder();
					SummerTimeSetting setting = result.GetValue().Value;

					if (setting.Type.Value == SummerTimeType.Other)
					{
						return _i18nService.Get("summerTimeTypeNone").ToString(GetName(SettingId.SummerTimeType));
					}
					else
					{
						t.Add(_i18nService.Get("summerTimeType" + setting.Type.Value.ToString()).ToString(GetName(SettingId.SummerTimeType)));
						t.Add(setting.Year.ToString(GetName(SettingId.SummerTimeYear)));
						t.Add(setting.FromDate.ToString(GetName(SettingId.SummerTimeFromDate)));
						t.Add(setting.ToDate.ToString(GetName(SettingId.SummerTimeToDate)));
					}

					return t.ToString();
				};
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for the sunset of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildSunset(ClockSettings clockSettings, SettingsModel m)
		{
			// Sunset and sunrise both require astro support; lux alone is not enough.
			if (!clockSettings.CanAstro)
				return null;

			// The getter reads each channel's offset and correction from the model and wraps the
			// model's early and late times as read-only data. The second channel exists only when
			// the clock reports more than one channel and stays null otherwise; every later use
			// checks for that.
			var result = new SettingEntry<SunsetSunriseSetting>(() =>
			{
				// Offsets are formatted with the model's OffsetType, so changing that entry
				// changes how offsets read here. Correction minutes are marked Expert and shown
				// with an "m" suffix, e.g. 3 as "3m". Channel early and late times are rounded to
				// minutes before formatting.
				var channel1 = new SunsetSunriseChannel()
				{
					Offset = new TimeZone(m.SunsetOffsetHour, m.SunsetOffsetMinute, m.SunsetOffsetPlusMinus != 0).AsData(SettingId.Offset, SelectType.MultiValue, ChangeType.Normal,
							x => x.Value.Format(m.OffsetType), GetName),
					CorrectionMinute = m.SunsetCorrectFactor.AsData(SettingId.Correction, SelectType.MultiValue, ChangeType.Expert, x => $"{x.Value}m", GetName),
					Early = m.EarlySunsetChannel1.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName),
					Late = m.LateSunsetChannel1.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName)
				}.AsData(SettingId.Channel1, SelectType.None, ChangeType.Normal, x => $"{_i18nService.Get("settingOffset")}: {x.Value.Offset}, {_i18nService.Get("settingCorrection")}: {x.Value.CorrectionMinute}", GetName);
				// These times are display-only: IsEnabled is forced to false in addition to the
				// Readonly select type.
				channel1.Value.Early.IsEnabled =() => false;
				channel1.Value.Late.IsEnabled = () => false;

				SettingData<SunsetSunriseChannel> channel2 = null;
				if (clockSettings.ClockChannelCount > 1)
				{
					channel2 = new SunsetSunriseChannel()
					{
						Offset = new TimeZone(m.SunsetOffsetHour2, m.SunsetOffsetMinute2, m.SunsetOffsetPlusMinus2 != 0).AsData(SettingId.Offset, SelectType.MultiValue, ChangeType.Normal,
								x => x.Value.Format(m.OffsetType), GetName),
						CorrectionMinute = m.SunsetCorrectFactor2.AsData(SettingId.Correction, SelectType.MultiValue, ChangeType.Expert, x => $"{x.Value}m", GetName),
						Early = m.EarlySunsetChannel2.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName),
						Late = m.LateSunsetChannel2.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName)
					}.AsData(SettingId.Channel2, SelectType.None, ChangeType.Normal, x => $"{_i18nService.Get("settingOffset")}: {x.Value.Offset}, {_i18nService.Get("settingCorrection")}: {x.Value.CorrectionMinute}", GetName);
					channel2.Value.Early.IsEnabled =() => false;
					channel2.Value.Late.IsEnabled = () => false;
				}

				// The overall early and late times are formatted without rounding, unlike the
				// channel values.
				var sunset = new SunsetSunriseSetting()
				{
					Early = m.EarlySunset.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x), GetName),
					Late = m.LateSunset.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x), GetName),
					Channel1 = channel1,
					Channel2 = channel2
				};
				sunset.Early.IsEnabled = () => false;
				sunset.Late.IsEnabled = () => false;

				return sunset.AsData(SettingId.Sunset, SelectType.Navigate, ChangeType.Normal, null, GetName);
			},
			(value) =>
			{
				// Only offsets and corrections are written to the model; the early and late times
				// are never taken from the edited data.
				m.SunsetOffsetHour = value.Channel1.Value.Offset.Value.Hours;
				m.SunsetOffsetMinute = value.Channel1.Value.Offset.Value.Minutes;
				m.SunsetOffsetPlusMinus = value.Channel1.Value.Offset.Value.PlusMinus ? 1 : 0;
				m.SunsetCorrectFactor = value.Channel1.Value.CorrectionMinute.Value;

				if (value.Channel2 != null)
				{
					m.SunsetOffsetHour2 = value.Channel2.Value.Offset.Value.Hours;
					m.SunsetOffsetMinute2 = value.Channel2.Value.Offset.Value.Minutes;
					m.SunsetOffsetPlusMinus2 = value.Channel2.Value.Offset.Value.PlusMinus ? 1 : 0;
					m.SunsetCorrectFactor2 = value.Channel2.Value.CorrectionMinute.Value;
				}

				// Persisting comes after both channels are written and before the read-back below,
				// so the early and late values copied into the data are the ones the model holds
				// after the service call.
				_settingsService.UpdateSettings(m);

				// SetValue updates this same data object instead of rebuilding the entry. The
				// offsets are rebuilt from the model fields as new TimeZone values, so the display
				// shows exactly what was stored.
				value.Early.SetValue(m.EarlySunset, false);
				value.Late.SetValue(m.LateSunset, false);

				value.Channel1.Value.Offset.SetValue(new TimeZone(m.SunsetOffsetHour, m.SunsetOffsetMinute, m.SunsetOffsetPlusMinus != 0), false);
				value.Channel1.Value.CorrectionMinute.SetValue(m.SunsetCorrectFactor, false);
				value.Channel1.Value.Early.SetValue(m.EarlySunsetChannel1, false);
				value.Channel1.Value.Late.SetValue(m.LateSunsetChannel1, false);
				if (value.Channel2 != null)
				{
					value.Channel2.Value.Offset.SetValue(new TimeZone(m.SunsetOffsetHour2, m.SunsetOffsetMinute2, m.SunsetOffsetPlusMinus2 != 0), false);
					value.Channel2.Value.CorrectionMinute.SetValue(m.SunsetCorrectFactor2, false);
					value.Channel2.Value.Early.SetValue(m.EarlySunsetChannel2, false);
					value.Channel2.Value.Late.SetValue(m.LateSunsetChannel2, false);
				}
			}, false);
			// The summary lists overall early and late first, then a channel heading followed by
			// tab-indented channel values. The channel-2 block is left out for single-channel
			// devices.
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					SunsetSunriseSetting setting = result.GetValue().Value;
					t.AddTime(setting.Early, false, false, null, GetName(SettingId.Early));
					t.AddTime(setting.Late, false, false, null, GetName(SettingId.Late));
					t.Add(_i18nService.Get("settingChannel1"));
					t.AddTime(setting.Channel1.Value.Early.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Early));
					t.AddTime(setting.Channel1.Value.Late.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Late));
					t.Add("\t" + setting.Channel1.Value.Offset.Value.Format(m.OffsetType).ToString(GetName(SettingId.Offset)));
					t.Add("\t" + setting.Channel1.Value.CorrectionMinute.ToString(GetName(SettingId.Correction)));
					if (setting.Channel2 != null)
					{
						t.Add(_i18nService.Get("settingChannel2"));
						t.AddTime(setting.Channel2.Value.Early.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Early));
						t.AddTime(setting.Channel2.Value.Late.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Late));
						t.Add("\t" + setting.Channel2.Value.Offset.Value.Format(m.OffsetType).ToString(GetName(SettingId.Offset)));
						t.Add("\t" + setting.Channel2.Value.CorrectionMinute.ToString(GetName(SettingId.Correction)));
					}
					return t.ToString();
				};
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for the sunrise of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildSunrise(ClockSettings clockSettings, SettingsModel m)
		{
			// Same structure as the sunset entry, but reading and writing the Sunrise model fields
			// and using the Sunrise setting id.
			if (!clockSettings.CanAstro)
				return null;

			var result = new SettingEntry<SunsetSunriseSetting>(() =>
			{
				var channel1 = new SunsetSunriseChannel()
				{
					Offset = new TimeZone(m.SunriseOffsetHour, m.SunriseOffsetMinute, m.SunriseOffsetPlusMinus != 0).AsData(SettingId.Offset, SelectType.MultiValue, ChangeType.Normal,
							x => x.Value.Format(m.OffsetType), GetName),
					CorrectionMinute = m.SunriseCorrectFactor.AsData(SettingId.Correction, SelectType.MultiValue, ChangeType.Expert, x => $"{x.Value}m", GetName),
					Early = m.EarlySunriseChannel1.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName),
					Late = m.LateSunriseChannel1.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName)
				}.AsData(SettingId.Channel1, SelectType.None, ChangeType.Normal, x => $"{_i18nService.Get("settingOffset")}: {x.Value.Offset}, {_i18nService.Get("settingCorrection")}: {x.Value.CorrectionMinute}", GetName);
				channel1.Value.Early.IsEnabled = () => false;
				channel1.Value.Late.IsEnabled = () => false;

				SettingData<SunsetSunriseChannel> channel2 = null;
				if (clockSettings.ClockChannelCount > 1)
				{
					channel2 = new SunsetSunriseChannel()
					{
						Offset = new TimeZone(m.SunriseOffsetHour2, m.SunriseOffsetMinute2, m.SunriseOffsetPlusMinus2 != 0).AsData(SettingId.Offset, SelectType.MultiValue, ChangeType.Normal,
								x => x.Value.Format(m.OffsetType), GetName),
						CorrectionMinute = m.SunriseCorrectFactor2.AsData(SettingId.Correction, SelectType.MultiValue, ChangeType.Expert, x => $"{x.Value}m", GetName),
						Early = m.EarlySunriseChannel2.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName),
						Late = m.LateSunriseChannel2.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x.Value.RoundToMinutes()), GetName)
					}.AsData(SettingId.Channel2, SelectType.None, ChangeType.Normal, x => $"{_i18nService.Get("settingOffset")}: {x.Value.Offset}, {_i18nService.Get("settingCorrection")}: {x.Value.CorrectionMinute}", GetName);
					channel2.Value.Early.IsEnabled = () => false;
					channel2.Value.Late.IsEnabled = () => false;
				}

				var sunrise = new SunsetSunriseSetting()
				{
					Early = m.EarlySunrise.AsData(SettingId.Early, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x), GetName),
					Late = m.LateSunrise.AsData(SettingId.Late, SelectType.Readonly, ChangeType.Normal, x => FormatTimeSpan(x), GetName),
					Channel1 = channel1,
					Channel2 = channel2,
				};

				sunrise.Early.IsEnabled = () => false;
				sunrise.Late.IsEnabled = () => false;

				return sunrise.AsData(SettingId.Sunrise, SelectType.Navigate, ChangeType.Normal, null, GetName);
			},
			(value) =>
			{
				m.SunriseOffsetHour = value.Channel1.Value.Offset.Value.Hours;
				m.SunriseOffsetMinute = value.Channel1.Value.Offset.Value.Minutes;
				m.SunriseOffsetPlusMinus = value.Channel1.Value.Offset.Value.PlusMinus ? 1 : 0;
				m.SunriseCorrectFactor = value.Channel1.Value.CorrectionMinute.Value;

				if (value.Channel2 != null)
				{
					m.SunriseOffsetHour2 = value.Channel2.Value.Offset.Value.Hours;
					m.SunriseOffsetMinute2 = value.Channel2.Value.Offset.Value.Minutes;
					m.SunriseOffsetPlusMinus2 = value.Channel2.Value.Offset.Value.PlusMinus ? 1 : 0;
					m.SunriseCorrectFactor2 = value.Channel2.Value.CorrectionMinute.Value;
				}

				// As for sunset, the service call sits between writing the inputs and reading back
				// the computed times.
				_settingsService.UpdateSettings(m);

				value.Early.SetValue(m.EarlySunrise, false);
				value.Late.SetValue(m.LateSunrise, false);

				value.Channel1.Value.Offset.SetValue(new TimeZone(m.SunriseOffsetHour, m.SunriseOffsetMinute, m.SunriseOffsetPlusMinus != 0), false);
				value.Channel1.Value.CorrectionMinute.SetValue(m.SunriseCorrectFactor, false);
				value.Channel1.Value.Early.SetValue(m.EarlySunriseChannel1, false);
				value.Channel1.Value.Late.SetValue(m.LateSunriseChannel1, false);
				if (value.Channel2 != null)
				{
					value.Channel2.Value.Offset.SetValue(new TimeZone(m.SunriseOffsetHour2, m.SunriseOffsetMinute2, m.SunriseOffsetPlusMinus2 != 0), false);
					value.Channel2.Value.CorrectionMinute.SetValue(m.SunriseCorrectFactor2, false);
					value.Channel2.Value.Early.SetValue(m.EarlySunriseChannel2, false);
					value.Channel2.Value.Late.SetValue(m.LateSunriseChannel2, false);
				}
			}, false);
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					SunsetSunriseSetting setting = result.GetValue().Value;
					t.AddTime(setting.Early, false, false, null, GetName(SettingId.Early));
					t.AddTime(setting.Late, false, false, null, GetName(SettingId.Late));
					t.Add(_i18nService.Get("settingChannel1"));
					t.AddTime(setting.Channel1.Value.Early.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Early));
					t.AddTime(setting.Channel1.Value.Late.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Late));
					t.Add("\t" + setting.Channel1.Value.Offset.Value.Format(m.OffsetType).ToString(GetName(SettingId.Offset)));
					t.Add("\t" + setting.Channel1.Value.CorrectionMinute.ToString(GetName(SettingId.Correction)));
					if (setting.Channel2 != null)
					{
						t.Add(_i18nService.Get("settingChannel2"));
						t.AddTime(setting.Channel2.Value.Early.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Early));
						t.AddTime(setting.Channel2.Value.Late.Value.RoundToMinutes(), false, false, null, "\t" + GetName(SettingId.Late));
						t.Add("\t" + setting.Channel2.Value.Offset.Value.Format(m.OffsetType).ToString(GetName(SettingId.Offset)));
						t.Add("\t" + setting.Channel2.Value.CorrectionMinute.ToString(GetName(SettingId.Correction)));
					}
					return t.ToString();
				};

			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for mode of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildExpertModeEntry(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with an expert mode.
			if (!clockSettings.CanExpertMode)
				return null;

			// Any non-zero model flag counts as active. The setter hands the new boolean to the
			// settings service instead of writing the field itself, so how the flag is stored is
			// decided there.
			var result = new SettingEntry<bool>(() => (m.ExpertModeActive != 0).AsData(SettingId.ExpertMode, SelectType.Switch, ChangeType.Normal, null, GetName), (x) =>
			{
				_settingsService.UpdateSettings(m, x);
			}, true);
			// Active/passive wording, read through GetValue so it follows the current value.
			result.AsText = () => FormatActivePassive(result.GetValue());
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for holiday time of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildHolidayTimeEntry(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with a holiday program.
			if (!clockSettings.CanHolidayProgram)
				return null;

			var result = new SettingEntry<HolidayTimeSetting>(() =>
			{
				// A date is taken from the model only when year, month and day are all positive;
				// otherwise the static August defaults apply. For example, year 0 gives 1 to 31
				// August of the year the type was initialized. A positive but impossible
				// combination such as day 30 in month 2 makes the DateTime constructor throw.
				DateTime fromDate = m.HolidayFromYear > 0 && m.HolidayFromMonth > 0 && m.HolidayFromDay > 0 
					? new DateTime(m.HolidayFromYear, m.HolidayFromMonth, m.HolidayFromDay) : DefaultHolidayFromDate;
				DateTime toDate = m.HolidayToYear > 0 && m.HolidayToMonth > 0 && m.HolidayToDay > 0 
					? new DateTime(m.HolidayToYear, m.HolidayToMonth, m.HolidayToDay) : DefaultHolidayToDate;

				var holiday = new HolidayTimeSetting
				{
					Mode = (m.HolidayMode != 0).AsData(SettingId.HolidayMode, SelectType.Switch, ChangeType.Normal, x => FormatActivePassive(x), GetName),
					Program = m.HolidayProgram.AsData(SettingId.HolidayProgram, SelectType.MultiValue, ChangeType.Normal,
						x => _i18nService.Get("holidayProgramType" + x.Value.ToString()), GetName),
					FromDate = fromDate.AsData(SettingId.HolidayFromDate, SelectType.Date, ChangeType.Normal,
						x => x.Value.ToShortDateWithYearString(), x => GetDateName(x, true)),
					ToDate = toDate.AsData(SettingId.HolidayToDate, SelectType.Date, ChangeType.Normal,
							x => x.Value.ToShortDateWithYearString(), x => GetDateName(x, true))
				};

				// The program and both dates are editable only while holiday mode is on. Mode is
				// read from the data when the lambdas are called, so they follow the switch before
				// anything is saved.
				holiday.Program.IsEnabled = () => holiday.Mode.Value;
				holiday.FromDate.IsEnabled = () => holiday.Mode.Value;
				holiday.ToDate.IsEnabled = () => holiday.Mode.Value;

				return holiday.AsData(SettingId.HolidayPeriod, SelectType.Navigate, ChangeType.Normal, null, GetName);
			},
			(value) =>
			{
				// Writes every field back, including full year, month and day of both dates; only
				// the shared model changes here.
				m.HolidayMode = value.Mode ? 1 : 0;
				m.HolidayProgram = (HolidayProgramType)value.Program;
				m.HolidayFromYear = value.FromDate.Value.Year;
				m.HolidayFromMonth = value.FromDate.Value.Month;
				m.HolidayFromDay = value.FromDate.Value.Day;
				m.HolidayToYear = value.ToDate.Value.Year;
				m.HolidayToMonth = value.ToDate.Value.Month;
				m.HolidayToDay = value.ToDate.Value.Day;
			}, true);
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					HolidayTimeSetting setting = result.GetValue().Value;
					
					t.Add(FormatActivePassive(setting.Mode));
					// Dates and program appear in the summary only while holiday mode is on;
					// otherwise the summary is just the passive text.
					if (setting.Mode)
					{
						t.Add(setting.FromDate.ToString(GetName(SettingId.HolidayFromDate)));
						t.Add(setting.ToDate.ToString(GetName(SettingId.HolidayToDate)));
						t.Add(setting.Program.ToString(GetName(SettingId.HolidayProgram)));
					}
					return t.ToString();
				};
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for offset type of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildOffsetTimeEntry(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with offset settings.
			if (!clockSettings.CanOffsetSettings)
				return null;

			var result = new SettingEntry<OffsetType>(() => m.OffsetType.AsData(SettingId.OffsetType, SelectType.MultiValue, ChangeType.Normal, null, GetName), (x =>
			{
				// Stored directly in the model. Sunset and sunrise read m.OffsetType when they
				// format offsets, so their text follows this choice the next time they format.
				m.OffsetType = x;
			}), true);
			// The text is the localized value of "setting" followed by the string of result.Value.
			result.AsText = () => _i18nService.Get("setting" + result.Value.ToString());
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for control input of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildControlInput(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with a control input.
			if (!clockSettings.CanControlInput)
				return null;

			var result = new SettingEntry<ControlInputSetting>(() =>
				{
					// The delay is assembled from hour, minute and second fields, e.g. 0, 1 and 30
					// give 1 minute 30 seconds. It is editable only when the function is
					// DeltaDelay, which is checked every time IsEnabled is called.
					var inputSettings = new ControlInputSetting
					{
						Function = m.ControlInputFunction.AsData(SettingId.ControlInputFunction, SelectType.MultiValue, ChangeType.Expert,
							x => FormatControlTypeFunctionType(x), GetName),
						Delay = new TimeSpan(m.DelayHour, m.DelayMinute, m.DelaySecond).AsData(SettingId.ControlInputDelay, SelectType.MultiValue, ChangeType.Normal, x => FormatTimeSpan(x, true), GetName)

					};
					inputSettings.Delay.IsEnabled = () => inputSettings.Function.Value == ControlTypeFunctionType.DeltaDelay;

					return inputSettings.AsData(SettingId.ControlInput, SelectType.Navigate, ChangeType.Normal, null, GetName);
				},
				(value) =>
				{
					// TimeSpan.Hours, Minutes and Seconds are components, not totals, so a delay
					// of 1:30:05 stores 1, 30 and 5, and any whole days are not stored.
					m.ControlInputFunction = (ControlTypeFunctionType)value.Function;
					m.DelayHour = value.Delay.Value.Hours;
					m.DelayMinute = value.Delay.Value.Minutes;
					m.DelaySecond = value.Delay.Value.Seconds;
				}, true);
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					ControlInputSetting setting = result.GetValue().Value;

					t.Add(FormatControlTypeFunctionType(setting.Function).ToString(GetName(SettingId.ControlInputFunction)));
					// The delay line, with seconds, is added only for DeltaDelay.
					if (setting.Function == ControlTypeFunctionType.DeltaDelay)
						t.AddTime(setting.Delay, true, true, null, _i18nService.Get("controlTypeFunctionDeltaDelay"));
					return t.ToString();
				};
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for Hertz synchronization of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildSynchronization(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices whose settings allow Hertz synchronisation.
			if (!clockSettings.CanHertzSynchronisation)
				return null;

			// Marked Expert. The setter stores true as 1 and false as 0, while reading treats
			// every non-zero value as on.
			var result =
				new SettingEntry<bool>(() => (m.SyncFlagActivated != 0).AsData(SettingId.Synchronization, SelectType.Switch, ChangeType.Expert,
						null, GetName),
				(x) => { m.SyncFlagActivated = x ? 1 : 0; }, true);
			result.AsText = () => FormatActivePassive(result.GetValue());
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for random time offset of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildRandom(ClockSettings clockSettings, SettingsModel m)
		{
			if (!clockSettings.CanRandomSynchronisation)
				return null;

			// Stored in ContingencyFlagActivated with the same 1/0 mapping as synchronisation, but
			// marked Normal instead of Expert.
			var result = new SettingEntry<bool>(() => (m.ContingencyFlagActivated != 0).AsData(SettingId.Random, SelectType.Switch, ChangeType.Normal,
						null, GetName),
				(x) => { m.ContingencyFlagActivated = x ? 1 : 0; }, true);
			result.AsText = () => FormatActivePassive(result.GetValue());
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for change channel of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildChangeChannel(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices that can change the channel.
			if (!clockSettings.CanChannelChange)
				return null;

			// The value text comes from the localized "settingValue" key plus the enum name; no
			// summary text is assigned to this entry.
			var result = new SettingEntry<ChangeChannelType>(() =>
				m.ChangeChannel.AsData(SettingId.ChangementOfChannelExit, SelectType.MultiValue, ChangeType.Expert,
					x => _i18nService.Get(string.Format("settingValue{0}", x.Value)), GetName), (x) =>
				{
					m.ChangeChannel = x;
				}, true);
			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for cyclic switching of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildCyclicSwitching(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with cycle functions.
			if (!clockSettings.CanCycleFunctions)
				return null;

			var result = new SettingEntry<CyclicSwitchingSetting>(() =>
			{
				// Period and pulse are built from hour, minute and second triples, and Mode maps
				// any non-zero activation flag to on.
				var channel1 = new CyclicSwitchingChannel()
				{
					Mode = (m.CyclicActivate != 0).AsData(SettingId.CyclicSwitchingMode, SelectType.Switch, ChangeType.Normal, x => FormatActivePassive(x), GetName),
					Period = new TimeSpan(m.CyclicTimeHour, m.CyclicTimeMinute, m.CyclicTimeSecond).AsData(SettingId.CyclicSwitchingPeriod, SelectType.MultiValue,
						ChangeType.Normal, null, GetName),
					Pulse = new TimeSpan(m.CyclicOnTimeHour, m.CyclicOnTimeMinute, m.CyclicOnTimeSecond).AsData(SettingId.CyclicSwitchingPulse, SelectType.MultiValue,
						ChangeType.Normal, null, GetName)
				}.AsData(SettingId.CyclicSwitchingChannel1, SelectType.None, ChangeType.Normal, null, GetName);
				// Values below the minimums are raised in the displayed data only. For example, a
				// stored period of 0:00:00 shows as 2 seconds and a pulse of 0 as 1 second; the
				// model keeps the old values until the setter runs.
				if (channel1.Value.Period.Value < MinCyclicPeriod)
					channel1.Value.Period.SetValue(MinCyclicPeriod, false);
				if (channel1.Value.Pulse.Value < MinCyclicPulse)
					channel1.Value.Pulse.SetValue(MinCyclicPulse, false);
				// Enabling reads the saved model flag, not the Mode data, so the fields follow
				// Mode only after the value has been written back.
				channel1.Value.Period.IsEnabled = () => m.CyclicActivate != 0;
				channel1.Value.Pulse.IsEnabled = () => m.CyclicActivate != 0;

				SettingData<CyclicSwitchingChannel> channel2 = null;
				if (clockSettings.ClockChannelCount > 1)
				{
					channel2 = new CyclicSwitchingChannel()
					{
						Mode = (m.CyclicActivate2 != 0).AsData(SettingId.CyclicSwitchingMode, SelectType.Switch, ChangeType.Normal, x => FormatActivePassive(x), GetName),
						Period = new TimeSpan(m.CyclicTimeHour2, m.CyclicTimeMinute2, m.CyclicTimeSecond2).AsData(SettingId.CyclicSwitchingPeriod2, SelectType.MultiValue,
							ChangeType.Normal, null, _ => GetName(SettingId.CyclicSwitchingPeriod)),
						Pulse = new TimeSpan(m.CyclicOnTimeHour2, m.CyclicOnTimeMinute2, m.CyclicOnTimeSecond2).AsData(SettingId.CyclicSwitchingPulse2, SelectType.MultiValue,
							ChangeType.Normal, null, _ => GetName(SettingId.CyclicSwitchingPulse))
					}.AsData(SettingId.CyclicSwitchingChannel2, SelectType.None, ChangeType.Normal, null, GetName);
					if (channel2.Value.Period.Value < MinCyclicPeriod)
						channel2.Value.Period.SetValue(MinCyclicPeriod, false);
					if (channel2.Value.Pulse.Value < MinCyclicPulse)
						channel2.Value.Pulse.SetValue(MinCyclicPulse, false);
					channel2.Value.Period.IsEnabled = () => m.CyclicActivate2 != 0;
					channel2.Value.Pulse.IsEnabled = () => m.CyclicActivate2 != 0;
				}

				// The group as a whole is marked Expert, while its parts are Normal.
				return new CyclicSwitchingSetting()
				{
					Channel1 = channel1,
					Channel2 = channel2
				}.AsData(SettingId.CyclicSwitching, SelectType.Navigate, ChangeType.Expert, null, GetName);
			}, (value) =>
			{
				// Time spans are split into hour, minute and second components, e.g. a period of
				// 0:10:00 stores 0, 10 and 0. Channel 2 is written only when it exists.
				m.CyclicActivate = value.Channel1.Value.Mode ? 1 : 0;
				m.CyclicOnTimeHour = value.Channel1.Value.Pulse.Value.Hours;
				m.CyclicOnTimeMinute = value.Channel1.Value.Pulse.Value.Minutes;
				m.CyclicOnTimeSecond = value.Channel1.Value.Pulse.Value.Seconds;
				m.CyclicTimeHour = value.Channel1.Value.Period.Value.Hours;
				m.CyclicTimeMinute = value.Channel1.Value.Period.Value.Minutes;
				m.CyclicTimeSecond = value.Channel1.Value.Period.Value.Seconds;

				if (value.Channel2 != null)
				{
					m.CyclicActivate2 = value.Channel2.Value.Mode ? 1 : 0;
					m.CyclicOnTimeHour2 = value.Channel2.Value.Pulse.Value.Hours;
					m.CyclicOnTimeMinute2 = value.Channel2.Value.Pulse.Value.Minutes;
					m.CyclicOnTimeSecond2 = value.Channel2.Value.Pulse.Value.Seconds;
					m.CyclicTimeHour2 = value.Channel2.Value.Period.Value.Hours;
					m.CyclicTimeMinute2 = value.Channel2.Value.Period.Value.Minutes;
					m.CyclicTimeSecond2 = value.Channel2.Value.Period.Value.Seconds;
				}
			}, true);
			// Period and pulse lines, both with seconds, appear only while that channel's Mode is
			// on.
			result.AsText = () =>
				{
					var t = new SettingTextBuilder();
					CyclicSwitchingSetting setting = result.GetValue().Value;

					t.Add(_i18nService.Get("settingChannel1"));
					CyclicSwitchingChannel v = setting.Channel1.Value;
					t.Add("\t" + FormatActivePassive(v.Mode).ToString(GetName(SettingId.CyclicSwitchingMode)));
					if (v.Mode)
					{
						t.Add("\t" + FormatTimeSpan(v.Period, true).ToString(GetName(SettingId.CyclicSwitchingPeriod)));
						t.Add("\t" + FormatTimeSpan(v.Pulse, true).ToString(GetName(SettingId.CyclicSwitchingPulse)));
					}

					if (setting.Channel2 != null)
					{
						t.Add(_i18nService.Get("settingChannel2"));
						CyclicSwitchingChannel v2 = setting.Channel2.Value;
						t.Add("\t" + FormatActivePassive(v2.Mode).ToString(GetName(SettingId.CyclicSwitchingMode)));
						if (v2.Mode)
						{
							t.Add("\t" + FormatTimeSpan(v2.Period, true).ToString(GetName(SettingId.CyclicSwitchingPeriod)));
							t.Add("\t" + FormatTimeSpan(v2.Pulse, true).ToString(GetName(SettingId.CyclicSwitchingPulse)));
						}
					}

					return t.ToString();
				};

			result.Name = GetName(result.Id);

			return result;
		}

		/// <summary>
		/// Builds the specific settings entry for delay of the clock.
		/// </summary>
		/// <param name="clockSettings">The type of clock settings of device.</param>
		/// <param name="m">The current settings of the device.</param>
		private SettingEntry BuildDelay(ClockSettings clockSettings, SettingsModel m)
		{
			// Only for devices with a switch delay.
			if (!clockSettings.CanDelay)
				return null;

			// A stored delay of zero or less is replaced by 90 directly in the model when the
			// entry is built, so building alone changes m.SwitchDelay for devices with delay
			// support.
			if (m.SwitchDelay <= 0)
				m.SwitchDelay = 90;
			var result =
				new SettingEntry<int>(() =>
				{
					// The data text is the value with an "s" suffix, e.g. 90 shows as "90s".
					var delay = m.SwitchDelay.AsData(SettingId.Delay, SelectType.MultiValue, ChangeType.Normal, null, GetName);
					delay.AsText = () => $"{delay.Value}s";
					return delay;
				}, (x) =>
				{
					m.SwitchDelay = x;
				}, true);
			result.Name = GetName(result.Id);

			return result;
		}
		#endregion

		#region Format

		/// <summary>
		/// Format the setting name
		/// </summary>
		/// <param name="id">Setting id</param>
		private string GetName(SettingId id)
		{
			// Names are looked up by the key "setting" plus the enum member name, e.g.
			// SettingId.Delay gives "settingDelay". Renaming an enum member therefore needs
			// matching resource keys.
			return _i18nService.Get("setting" + id.ToString());
		}

		/// <summary>
		/// Format the default name of the setting with the specified id.
		/// </summary>
		/// <param name="id">The id of the setting.</param>
		private string GetDefaultName(SettingId id)
		{
			// Same scheme with the "settingDefault" prefix, e.g. "settingDefaultLocation" for the
			// location id.
			return _i18nService.Get("settingDefault" + id.ToString());
		}

		/// <summary>
		/// Gets the name of the date setting for the specified setting id.
		/// </summary>
		/// <param name="id">The id of the setting.</param>
		/// <param name="withYear">A value indicating whether year is included.</param>
		private string GetDateName(SettingId id, bool withYear)
		{
			// Appends the display date pattern, with or without a year, in parentheses after the
			// localized name, giving "Name (pattern)".
			var result = new StringBuilder(_i18nService.Get("setting" + id.ToString()));
			result.Append(" (");
			if (withYear)
				result.Append(DateTimeExtensions.GetShortDateDisplayPattern());
			else
				result.Append(DateTimeExtensions.GetShortDateWithoutYearDisplayPattern());
			result.Append(")");

			return result.ToString();
		}

		/// <summary>
		/// Format the control type function type.
		/// </summary>
		/// <param name="data">The control type function type.</param>
		private string FormatControlTypeFunctionType(ControlTypeFunctionType data)
		{
			// The key is "controlTypeFunction" plus the enum name. For example, DeltaDelay gives
			// "controlTypeFunctionDeltaDelay", the same key the control input summary uses as its
			// delay label.
			return _i18nService.Get("controlTypeFunction" + data.ToString());
		}
        /// <summary>
		/// Format the acitve/passive value.
		/// </summary>
		/// <param name="data">The active/passive value.</param>
		private string FormatActivePassive(SettingData<bool> data)
		{
			// False maps to the passive text and true to the active text.
			if (!data.Value)
				return _i18nService.Get("settingValuePassive");
			return _i18nService.Get("settingValueActive");
		}

		/// <summary>
		/// Format the on/off value.
		/// </summary>
		/// <param name="data">The on/off value.</param>
		private string FormatOnOff(SettingData<bool> data)
		{
			if (!data.Value)
				return _i18nService.Get("settingValueOff");
			return _i18nService.Get("settingValueOn");
		}

		/// <summary>
		/// Format the time span.
		/// </summary>
		/// <param name="data">The time span.</param>
		public static string FormatTimeSpan(TimeSpan data)
		{
			// Seconds are left out by default, as used for the sunset and sunrise times.
			return FormatTimeSpan(data, false);
		}

		/// <summary>
		/// Format the time span.
		/// </summary>
		/// <param name="data">The time span.</param>
		/// <param name="canSeconds">if set to <c>true</c> [can seconds].</param>
		public static string FormatTimeSpan(TimeSpan data, bool canSeconds)
		{
			// A new builder is created on each call, so this static method shares no state; the
			// result is the text of one time added to an empty builder.
			SettingTextBuilder t = new SettingTextBuilder();
			return t.AddTime(data, canSeconds, false).ToString();
		}
        #endregion
        #region Static

        /// <summary>
        /// Lower bounds applied by the cyclic switching getter: a period of at least 2 seconds and
        /// a pulse of at least 1 second.
        /// </summary>
        public static readonly TimeSpan							MinCyclicPeriod					= new TimeSpan(0, 0, 2);
		public static readonly TimeSpan							MinCyclicPulse					= new TimeSpan(0, 0, 1);
		/// <summary>
		/// Public upper bounds; the pulse maximum of 1:59:59 is one second below the period maximum
		/// of 2:00:00.
		/// </summary>
		public static readonly TimeSpan							MaxCyclicPeriod					= new TimeSpan(2, 0, 0);
		public static readonly TimeSpan							MaxCyclicPulse					= new TimeSpan(1, 59, 59);
		/// <summary>
		/// Offset time bounds are plus and minus 2 hours; offset angle bounds are plus and minus 12
		/// hours.
		/// </summary>
		public static readonly TimeSpan							MaxOffsetTime					= new TimeSpan(2, 0, 0);
		/// <summary>
		/// Static readonly fields initialize in textual order, so this must stay below
		/// MaxOffsetTime. Moved above it, it would negate a still-zero TimeSpan and yield zero.
		/// </summary>
		public static readonly TimeSpan							MinOffsetTime					= MaxOffsetTime.Negate();
		public static readonly TimeSpan							MaxOffsetAngle					= new TimeSpan(12, 0, 0);
		public static readonly TimeSpan							MinOffsetAngle					= MaxOffsetAngle.Negate();

		/// <summary>
		/// Evaluated once at type initialization, so the default holiday is 1 to 31 August of the
		/// year the type was first used, even if the process keeps running into a new year.
		/// </summary>
		private static readonly DateTime					DefaultHolidayFromDate			 = new DateTime(DateTime.Now.Year, 8, 1);
		private static readonly DateTime					DefaultHolidayToDate			 = new DateTime(DateTime.Now.Year, 8, 31);
		#endregion
	}
}
