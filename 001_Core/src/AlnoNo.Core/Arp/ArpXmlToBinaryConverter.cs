/*
 * Turns a parsed XML clock configuration into the fixed-layout EEPROM model by filling one newly
 * allocated EEPromModel step by step. Convert normalizes the input, then runs ConvertFile,
 * ConvertSettings and ConvertChannels in that order. ConvertFile must come first because it stores
 * the clock type that later steps read for channel counts, program limits and slot mapping.
 * Channels fan out into program lists and then single programs, each written into the calendar,
 * week or exception array of the model. A missing sub-model throws
 * ArpXmlToBinaryConversionException, while out-of-range channel or program numbers and unagreed
 * programs are only logged and skipped.
 */
using System;
using System.Text;
using AlnoNo.Core.InteropServices;
using System.Globalization;

namespace AlnoNo.Core.Arp
{
    using AlnoNo.Core.Arp.Binary.Models;
    using AlnoNo.Core.Arp.Exceptions;
    using AlnoNo.Core.Arp.Xml.Models;
    using AlnoNo.Core.Logging;
    using ProgramModel = AlnoNo.Core.Arp.Xml.Models.ProgramModel;

    /// <summary>
    /// Converts an XML model to the binary <see cref="EEPromModel"/> model
    /// </summary>
    public class ArpXmlToBinaryConverter
	{
        /// <summary>
        /// Receives the Error and Debug messages for channels, programs and unagreed entries that
        /// are skipped instead of failing the whole conversion.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Does every number, time, timestamp, time zone and offset encoding; this class only picks
        /// source and target fields.
        /// </summary>
        private readonly DataConverter _dataConverter;
        /// <summary>
        /// Shared by all instances to parse the threshold strings with the de-DE format, where the
        /// comma is the decimal separator.
        /// </summary>
        private static readonly CultureInfo GermanCultureInfo = new CultureInfo("de-DE");

        /// <summary>
        /// The log is fetched once here, so every conversion by this instance writes to the same
        /// logger.
        /// </summary>
        public ArpXmlToBinaryConverter(ILogManager logManager)
		{
            _logger = logManager.GetLog();
            _dataConverter = new DataConverter();
        }

        /// <summary>
        /// Converts the specified alphasoftModel.
        /// </summary>
        /// <param name="alphasoftModel">The alphasoft model.</param>
        /// <returns></returns>
        /// <exception cref="ArpXmlToBinaryConversionException">
        /// Cannot convert without a file model.
        /// or
        /// Cannot convert without a channels model.
        /// </exception>
        public EEPromModel? Convert(DranebexModel alphasoftModel)
		{
            // A null root model yields null instead of an exception, unlike a missing file,
            // settings or channels model below, which throw.
            if (alphasoftModel == null)
            {
                return null;
            }

            // Runs before any field is read, so every later step works on the normalized model.
            alphasoftModel.Normalize();
            // Starts from a new model, so any field the steps below leave untouched keeps the
            // value MarshalHelper.New gives it.
            EEPromModel eepromModel = MarshalHelper.New<EEPromModel>();
            eepromModel.FormatVersion = (byte)FormatVersion.LexicII;

            ConvertFile(ref eepromModel, alphasoftModel.File);

            ConvertSettings(ref eepromModel, alphasoftModel.File.Settings);

            ConvertChannels(ref eepromModel, alphasoftModel.File.Channels);

            return eepromModel;
        }

        /// <summary>
        /// The model is passed by ref so that writes reach the caller's variable even when the
        /// model type is copied on assignment.
        /// </summary>
        private void ConvertFile(ref EEPromModel eepromModel, FileModel fileModel)
        {
            if (fileModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a file model.");
            }

            // Only the major part of the version is checked: 4.9 is rejected, while 5.0 and higher
            // pass.
            if (fileModel.Version.Major < 5)
            {
                throw new ArpXmlToBinaryConversionException($"Unsupported version: {fileModel.Version}");
            }

            // Every later channel count, program limit and slot mapping is taken from this clock
            // type.
            eepromModel.ChannelData.ClockType = fileModel.ClockType;
        }

        private void ConvertChannels(ref EEPromModel eepromModel, ChannelsModel channelsModel)
        {
            if (channelsModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a channels model.");
            }

            // Channels are converted in list order; a later channel with the same Nr writes the
            // same slots again, so the last one wins.
            foreach (var channelModel in channelsModel.Channels)
            {
                ConvertChannel(ref eepromModel, channelModel);
            }
        }

        private void ConvertChannel(ref EEPromModel eepromModel, ChannelModel channelModel)
        {
            if (channelModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a channel model.");
            }

            // XML channel numbers are 1-based: Nr 1 gives index 0, and on a two-channel clock only
            // Nr 1 and 2 pass the range check below.
            var clockChannelCount = eepromModel.ChannelData.ClockType.GetClockChannelCount();
            var channelIndex = channelModel.Nr - 1;

            if (channelIndex < 0 ||
                channelIndex >= clockChannelCount)
            {
                _logger.Error("Invalid channel index {0}, clock channel count {1}", channelIndex, clockChannelCount);
                // An out-of-range channel is logged and all of its programs are dropped; the
                // conversion goes on with the next channel.
                return;
            }

            foreach (var programsModel in channelModel.Programs)
            {
                ConvertPrograms(ref eepromModel, channelIndex, programsModel);
            }
        }

        private void ConvertPrograms(ref EEPromModel eepromModel, int channelIndex, ProgramsModel programsModel)
        {
            if (programsModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a programs model.");
            }

            foreach (var programModel in programsModel.Programs)
            {
                // Each program type has its own limit from the clock type, so a Nr that fits for
                // week programs may be rejected for exception programs.
                var programIndex = programModel.Nr - 1;

                if (programIndex < 0 ||
                    programIndex >= eepromModel.ChannelData.ClockType.GetMaxProgramCountFor(programsModel.Type))
                {
                    _logger.Error("Invalid program index {0} for type {1}, channel {2}", programIndex, programsModel.Type, channelIndex);
                    // Only this program is skipped; the rest of the list is still converted.
                    continue;
                }

                ConvertProgram(ref eepromModel, channelIndex, programModel, programsModel.Type);
            }
        }

        private void ConvertProgram(ref EEPromModel eepromModel, int channelIndex, ProgramModel programModel, ProgramType type)
        {
            if (programModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a program model.");
            }

            // A program with Agreed set to 0 leaves its slot as it was allocated.
            if (programModel.Agreed == 0)
            {
                _logger.Debug("Program index {0} for type {1}, channel {2} not agreed, skipped", programModel.Nr - 1, type, channelIndex);
                return;
            }

            ChannelProgramsModel[] channelPrograms;

            // Every type other than Calendar and Week, not only an explicit exception type, lands
            // in the exception program array.
            switch (type)
            {
                case ProgramType.Calendar:
                    channelPrograms = eepromModel.ChannelData.Programs.ChannelCalendarPrograms;
                    break;
                case ProgramType.Week:
                    channelPrograms = eepromModel.ChannelData.Programs.ChannelWeekPrograms;
                    break;
                default:
                    channelPrograms = eepromModel.ChannelData.Programs.ChannelExceptionPrograms;
                    break;
            }

            var channel = channelIndex;
            var programIndex = programModel.Nr - 1;
            // The clock type may remap both values by ref, so the array slot can differ from the
            // XML channel; the channel flags below still use the unmapped channelIndex.
            eepromModel.ChannelData.ClockType.MapProgramFor(type, ref channel, ref programIndex);

            // The program is edited as a local and stored back into the same slot at the end of
            // this method.
            var binaryProgramModel = channelPrograms[channel].Programs[programIndex];
            binaryProgramModel.TypeModel.Ch1 = channelIndex == 0;
            binaryProgramModel.TypeModel.Ch2 = channelIndex == 1;
            binaryProgramModel.TypeModel.Ch3 = channelIndex == 2;
            binaryProgramModel.TypeModel.Ch4 = channelIndex == 3;

            // Week and calendar programs mark their kind in Type0 and Type1; exception programs
            // set the Exception flag and use the same two bits for off or on.
            if (type == ProgramType.Week ||
                type == ProgramType.Calendar)
            {
                binaryProgramModel.TypeModel.Type0 = type == ProgramType.Week;
                binaryProgramModel.TypeModel.Type1 = type == ProgramType.Calendar;
            }
            else
            {
                binaryProgramModel.TypeModel.Exception = true;
                binaryProgramModel.TypeModel.Type0 = programModel.ExceptionType == ExceptionType.ProgOff;
                binaryProgramModel.TypeModel.Type1 = programModel.ExceptionType == ExceptionType.ProgOn;
            }

            // Week programs carry no date range, so their date fields are not written here.
            if (type != ProgramType.Week)
            {
                binaryProgramModel.TypeModel.Period = programModel.Period != 0;

                // Floating holidays store day offsets from Easter in place of day and month, and
                // also force the Ch4 and Period flags.
                if (programModel.FloatingHoliday != 0)
                {
                    binaryProgramModel.TypeModel.Ch4 = true;
                    binaryProgramModel.TypeModel.Period = true;

                    // On a little-endian machine index 0 is the low byte: 300 (0x012C) puts 0x2C
                    // into StartMonth and 0x01 into StartDay.
                    var publicHolidayBytes = BitConverter.GetBytes(programModel.StartDaysToEastern);
                    binaryProgramModel.StartDay.Byte = publicHolidayBytes[1];
                    binaryProgramModel.StartMonth.Byte = publicHolidayBytes[0];
                    // Years are stored as an offset from 2000, so 2024 becomes 24.
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartYear, programModel.StartYear - 2000);

                    publicHolidayBytes = BitConverter.GetBytes(programModel.EndDaysToEastern);
                    binaryProgramModel.EndDay.Byte = publicHolidayBytes[1];
                    binaryProgramModel.EndMonth.Byte = publicHolidayBytes[0];
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndYear, programModel.EndYear - 2000);
                }
                else
                {
                    // A fixed date range is converted field by field, with both years reduced by
                    // 2000.
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartDay, programModel.StartDay);
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartMonth, programModel.StartMonth);
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartYear, programModel.StartYear - 2000);
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndDay, programModel.EndDay);
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndMonth, programModel.EndMonth);
                    _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndYear, programModel.EndYear - 2000);
                }
            }

            // Each weekday bit is set when its XML value is non-zero.
            binaryProgramModel.WeekDaysOn.IsMonday = programModel.MonOn != 0;
            binaryProgramModel.WeekDaysOn.IsTuesday = programModel.TueOn != 0;
            binaryProgramModel.WeekDaysOn.IsWednesday = programModel.WedOn != 0;
            binaryProgramModel.WeekDaysOn.IsThursday = programModel.ThuOn != 0;
            binaryProgramModel.WeekDaysOn.IsFriday = programModel.FriOn != 0;
            binaryProgramModel.WeekDaysOn.IsSaturday = programModel.SatOn != 0;
            binaryProgramModel.WeekDaysOn.IsSunday = programModel.SunOn != 0;

            // The first astro mode fills hour, minute and second with the AlphaTime marker byte
            // instead of a clock time.
            if (programModel.AstroOn == (int)Astro.First)
            {
                binaryProgramModel.HourOn.Byte = BCDModel.AlphaTime;
                binaryProgramModel.MinuteOn.Byte = BCDModel.AlphaTime;
                binaryProgramModel.SecondOn.Byte = BCDModel.AlphaTime;
            }
            else if (programModel.AstroOn == (int)Astro.Second)
            {
                // In the second astro mode the time slots hold the LuxAndTime marker, and the real
                // switch-on time moves into the start date fields.
                binaryProgramModel.HourOn.Byte = BCDModel.LuxAndTime;
                binaryProgramModel.MinuteOn.Byte = BCDModel.LuxAndTime;
                binaryProgramModel.SecondOn.Byte = BCDModel.LuxAndTime;
                // This runs after the date block above, so for this mode the on time replaces any
                // start date written there.
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartDay, programModel.HourOn);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartMonth, programModel.MinuteOn);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.StartYear, programModel.SecondOn);
            }
            else
            {
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.HourOn, programModel.HourOn);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.MinuteOn, programModel.MinuteOn);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.SecondOn, programModel.SecondOn);
            }

            // Same mapping as the on weekdays, written to the off weekday bits.
            binaryProgramModel.WeekDaysOff.IsMonday = programModel.MonOff != 0;
            binaryProgramModel.WeekDaysOff.IsTuesday = programModel.TueOff != 0;
            binaryProgramModel.WeekDaysOff.IsWednesday = programModel.WedOff != 0;
            binaryProgramModel.WeekDaysOff.IsThursday = programModel.ThuOff != 0;
            binaryProgramModel.WeekDaysOff.IsFriday = programModel.FriOff != 0;
            binaryProgramModel.WeekDaysOff.IsSaturday = programModel.SatOff != 0;
            binaryProgramModel.WeekDaysOff.IsSunday = programModel.SunOff != 0;

            // Mirrors the switch-on handling, using the off time fields and the end date fields.
            if (programModel.AstroOff == (int)Astro.First)
            {
                binaryProgramModel.HourOff.Byte = BCDModel.AlphaTime;
                binaryProgramModel.MinuteOff.Byte = BCDModel.AlphaTime;
                binaryProgramModel.SecondOff.Byte = BCDModel.AlphaTime;
            }
            else if (programModel.AstroOff == (int)Astro.Second)
            {
                binaryProgramModel.HourOff.Byte = BCDModel.LuxAndTime;
                binaryProgramModel.MinuteOff.Byte = BCDModel.LuxAndTime;
                binaryProgramModel.SecondOff.Byte = BCDModel.LuxAndTime;
                // Runs after the date block, so the off time replaces any end date written there.
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndDay, programModel.HourOff);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndMonth, programModel.MinuteOff);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.EndYear, programModel.SecondOff);
            }
            else
            {
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.HourOff, programModel.HourOff);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.MinuteOff, programModel.MinuteOff);
                _dataConverter.ConvertBinaryNumber(ref binaryProgramModel.SecondOff, programModel.SecondOff);
            }

            // Puts the edited local back into the slot it was read from, so the changes are kept
            // whether or not reading the element copied it.
            channelPrograms[channel].Programs[programIndex] = binaryProgramModel;
        }

        private void ConvertSettings(ref EEPromModel eepromModel, SettingsModel settingsModel)
        {
            if (settingsModel == null)
            {
                throw new ArpXmlToBinaryConversionException("Cannot convert without a settings model.");
            }

            // Any non-zero flag is stored as 1, so 5 and 1 both become 1.
            eepromModel.ExpertModeActive = (byte)(settingsModel.ExpertModeActive == 0 ? 0 : 1);
            eepromModel.ContingencyFlagActivated = (byte)(settingsModel.ContingencyFlagActivated == 0 ? 0 : 1);
            eepromModel.SyncFlagActivated = (byte)(settingsModel.SyncFlagActivated == 0 ? 0 : 1);

            eepromModel.Summertime.Type = (byte)settingsModel.SummerTimeType;
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.ToDay, settingsModel.SummerTimeToDay);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.ToMonth, settingsModel.SummerTimeToMonth);
            // The To and From years both come from SummerTimeYear, so the summer time range always
            // lies in one year.
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.ToYear, settingsModel.SummerTimeYear - 2000);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.FromDay, settingsModel.SummerTimeFromDay);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.FromMonth, settingsModel.SummerTimeFromMonth);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Summertime.Range.FromYear, settingsModel.SummerTimeYear - 2000);

            eepromModel.Length.Value = settingsModel.Length;
            eepromModel.Length.EastWest = (byte)(settingsModel.EastWest == 0 ? 0 : 1);
            eepromModel.LengthMinute = (byte)settingsModel.LengthMinute;

            eepromModel.Width.Value = (byte)settingsModel.Width;
            eepromModel.Width.NorthSouth = (byte)(settingsModel.NorthSouth == 0 ? 0 : 1);
            eepromModel.WidthMinute = (byte)settingsModel.WidthMinute;

            _dataConverter.ConvertTimeZone(ref eepromModel.TimeZone, settingsModel.TimezoneHour, settingsModel.TimezoneMinute, settingsModel.TimezoneEastWest);

            // Whether lux is supported is read from the settings' clock type, not from the clock
            // type ConvertFile stored in the model.
            if (settingsModel.ClockType.CanLux())
            {
                // Each threshold string is parsed with the de-DE culture, so "1,5" reads as 1.5
                // before it is split into mantissa and exponent.
                _dataConverter.ConvertDouble(System.Convert.ToDouble(settingsModel.ThresholdOn, GermanCultureInfo), out var thresholdOnMantissa, out var thresholdOnExponent);
                _dataConverter.ConvertDouble(System.Convert.ToDouble(settingsModel.ThresholdOff, GermanCultureInfo), out var thresholdOffMantissa, out var thresholdOffExponent);
                // With lux, the correction factor fields hold the threshold mantissas and
                // exponents instead of correction factors.
                eepromModel.SunriseCorrectionFactor = thresholdOnMantissa;
                eepromModel.SunriseCorrectionFactor2 = thresholdOffMantissa;
                eepromModel.SunsetCorrectionFactor = thresholdOnExponent;
                eepromModel.SunsetCorrectionFactor2 = thresholdOffExponent;

                // SwitchDelay is split high byte first: 300 gives 1 in SwitchDelay1 and 44 in
                // SwitchDelay2.
                eepromModel.SwitchDelay1 = (byte)(settingsModel.SwitchDelay >> 8);
                eepromModel.SwitchDelay2 = (byte)(settingsModel.SwitchDelay & 0xFF);
            }
            else
            {
                // Without lux, the first correction factor fields hold the sunrise and sunset
                // correction factors themselves.
                _dataConverter.ConvertBinaryNumber(ref eepromModel.SunriseCorrectionFactor, settingsModel.SunriseCorrectFactor);
                _dataConverter.ConvertBinaryNumber(ref eepromModel.SunsetCorrectionFactor, settingsModel.SunsetCorrectFactor);
            }

            eepromModel.CyclicActivate = (byte)(settingsModel.CyclicActivate == 0 ? 0 : 1);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime.Hour, settingsModel.CyclicTimeHour);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime.Minute, settingsModel.CyclicTimeMinute);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime.Second, settingsModel.CyclicTimeSecond);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime.Hour, settingsModel.CyclicOnTimeHour);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime.Minute, settingsModel.CyclicOnTimeMinute);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime.Second, settingsModel.CyclicOnTimeSecond);

            // The flag copies the 0 or 1 written to CyclicActivate just above.
            eepromModel.CyclicFlag = eepromModel.CyclicActivate;
            // Beside the separate hour, minute and second fields, each cyclic time is also stored
            // as one combined timestamp.
            _dataConverter.ConvertTimestamp(ref eepromModel.CyclicTimestamp, settingsModel.CyclicTimeHour, settingsModel.CyclicTimeMinute, settingsModel.CyclicTimeSecond);
            _dataConverter.ConvertTimestamp(ref eepromModel.CyclicOnTimestamp, settingsModel.CyclicOnTimeHour, settingsModel.CyclicOnTimeMinute, settingsModel.CyclicOnTimeSecond);

            eepromModel.ChangeChannel = (byte)settingsModel.ChangeChannel;
            // A negative control input function is stored as 0, so it cannot wrap into a high byte
            // value.
            eepromModel.ControlInputFunction = (int)settingsModel.ControlInputFunction < 0 ? (byte)0 : (byte)settingsModel.ControlInputFunction;
            _dataConverter.ConvertTimestampEx(ref eepromModel.Delay, settingsModel.DelayHour, settingsModel.DelayMinute, settingsModel.DelaySecond);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.FromDay, settingsModel.HolidayFromDay);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.FromMonth, settingsModel.HolidayFromMonth);
            // Holiday years are stored as an offset from 2000, like the other dates.
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.FromYear, settingsModel.HolidayFromYear - 2000);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.ToDay, settingsModel.HolidayToDay);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.ToMonth, settingsModel.HolidayToMonth);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.Holiday.Range.ToYear, settingsModel.HolidayToYear - 2000);
            eepromModel.Holiday.Program = (byte)settingsModel.HolidayProgram;
            eepromModel.Holiday.Mode = (byte)settingsModel.HolidayMode;
            eepromModel.OffsetType = (byte)settingsModel.OffsetType;
            _dataConverter.ConvertSunriseSunsetOffsets(eepromModel.SunriseSunsetQuarterOffsets1, settingsModel.SunriseOffsetHour, settingsModel.SunriseOffsetMinute, settingsModel.SunriseOffsetPlusMinus, settingsModel.SunsetOffsetHour, settingsModel.SunsetOffsetMinute, settingsModel.SunsetOffsetPlusMinus);

            // Clocks with fewer than two channels stop here, so the second channel's cyclic,
            // correction and offset fields keep their initial values.
            if (eepromModel.ChannelData.ClockType.GetClockChannelCount() < 2)
            {
                return;
            }

            eepromModel.CyclicActivate2 = (byte)(settingsModel.CyclicActivate2 == 0 ? 0 : 1);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime2.Hour, settingsModel.CyclicTimeHour2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime2.Minute, settingsModel.CyclicTimeMinute2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicTime2.Second, settingsModel.CyclicTimeSecond2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime2.Hour, settingsModel.CyclicOnTimeHour2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime2.Minute, settingsModel.CyclicOnTimeMinute2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.CyclicOnTime2.Second, settingsModel.CyclicOnTimeSecond2);

            // These writes come after the lux branch, so on clocks with two or more channels they
            // replace the threshold Off values stored in the same two fields.
            _dataConverter.ConvertBinaryNumber(ref eepromModel.SunriseCorrectionFactor2, settingsModel.SunriseCorrectFactor2);
            _dataConverter.ConvertBinaryNumber(ref eepromModel.SunsetCorrectionFactor2, settingsModel.SunsetCorrectFactor2);
            _dataConverter.ConvertSunriseSunsetOffsets(eepromModel.SunriseSunsetQuarterOffsets2, settingsModel.SunriseOffsetHour2, settingsModel.SunriseOffsetMinute2, settingsModel.SunriseOffsetPlusMinus2, settingsModel.SunsetOffsetHour2, settingsModel.SunsetOffsetMinute2, settingsModel.SunsetOffsetPlusMinus2);
        }
	}
}
