/*
 * Turns a decoded EEPromModel into the DranebexModel XML model. Convert fills the file header,
 * then the settings, then the channel list. Every numeric field is decoded through the one
 * DataConverter the instance owns. Channel programs arrive as three arrays of per-channel blocks:
 * week, calendar and exception. Each block is attached to a channel, and its programs are grouped
 * by a type read from each program's own type byte. The channel list is then cut to the channel
 * count of the clock type.
 */
using AlnoNo.Core.Logging;
using System;
using System.Linq;
using AlnoNo.Core.Arp.Binary.Models;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Arp.Xml;
using System.Globalization;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Components;
using ProgramModel = AlnoNo.Core.Arp.Binary.Models.ProgramModel;
using ProgramsModel = AlnoNo.Core.Arp.Xml.Models.ProgramsModel;

namespace AlnoNo.Core.Arp
{
    public class ArpBinaryToXmlConverter
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Every byte-to-number decoding in the settings and program paths goes through this single
        /// instance, which the constructor creates itself rather than receiving it.
        /// </summary>
        private readonly DataConverter _dataConverter;

        public ArpBinaryToXmlConverter(ILogManager logManager)
        {
            _logger = logManager.GetLog();
            _dataConverter = new DataConverter();
        }

        /// <summary>
        /// A nullable input with no value yields null instead of an empty model, so callers must
        /// check the result. Otherwise a new DranebexModel is filled in place. Its File, Settings
        /// and Channels objects must already exist once it is constructed, because they are written
        /// to here but never created.
        /// </summary>
        public DranebexModel Convert(EEPromModel? eepromModel)
        {
            if (!eepromModel.HasValue)
                return null;

            var draneBexModel = new DranebexModel();
            var eeprom = eepromModel.Value;

            ConvertFile(draneBexModel.File, eeprom);
            ConvertSettings(draneBexModel.File.Settings, eeprom);
            ConvertChannels(draneBexModel.File.Channels, eeprom);

            return draneBexModel;
        }

        private void ConvertChannels(ChannelsModel channelsModel, EEPromModel eepromModel)
        {
            var clockType = eepromModel.ChannelData.ClockType;
            // Week, calendar and exception blocks merge into the same channel list in that order.
            // Each call appends channels only past the current list length, so the list ends as
            // long as the longest array. The max count passed per kind decides whether blocks fold
            // onto the previous channel.
            ConvertChannelProgramsList(channelsModel, eepromModel.ChannelData.Programs.ChannelWeekPrograms, clockType.GetMaxWeekProgramCount());
            ConvertChannelProgramsList(channelsModel, eepromModel.ChannelData.Programs.ChannelCalendarPrograms, clockType.GetMaxCalendarProgramCount());
            ConvertChannelProgramsList(channelsModel, eepromModel.ChannelData.Programs.ChannelExceptionPrograms, clockType.GetMaxExceptionProgramCount());

            // This removes channels created for surplus blocks, such as blocks folded onto a
            // previous channel. With 4 channels built and a clock reporting 2, RemoveRange(2, 2)
            // keeps Nr 1 and Nr 2. The list must already hold at least that many channels, or
            // RemoveRange throws.
            var clockChannels = eepromModel.ChannelData.ClockType.GetClockChannelCount();
            channelsModel.Channels.RemoveRange(clockChannels, channelsModel.Channels.Count - clockChannels);
        }

        private void ConvertChannelProgramsList(ChannelsModel channelsModel, ChannelProgramsModel[] channelProgramsModels, int maxProgramCount)
        {
            for (int i = 0; i < channelProgramsModels.Length; i++)
            {
                // New channels are numbered i + 1. This matches their index because channels are
                // appended one per index, in order, starting from the current list length.
                if (i >= channelsModel.Channels.Count)
                {
                    var channelModel = new ChannelModel()
                    {
                        Nr = (i + 1)
                    };

                    channelsModel.Channels.Add(channelModel);
                }

                // Blocks without valid programs still get a channel created above, but they add no
                // programs to it.
                if (channelProgramsModels[i].HasValidPrograms)
                {
                    // the inverse of ClockTypeExtensions.MapProgramFor: programs beyond the first 28 stand in the next channel's block
                    var channel = i > 0 && maxProgramCount > ClockTypeExtensions.DefaultProgramCount ? i - 1 : i;
                    // Example for a kind whose max exceeds the default count: blocks 0 and 1 both
                    // land on channel index 0 (Nr 1), and block 2 lands on index 1. At the default
                    // count or below, block i goes to channel i.
                    ConvertChannelPrograms(channelsModel.Channels[channel], channelProgramsModels[i]);
                }
            }
        }

        private void ConvertChannelPrograms(ChannelModel channelModel, ChannelProgramsModel channelProgramsModel)
        {
            foreach (var programModel in channelProgramsModel.Programs)
            {
                // A type byte of zero is treated as an empty slot and skipped before any grouping,
                // so it never creates a group.
                if (programModel.TypeModel.Byte == byte.MinValue)
                    continue;

                // The kind comes from each program's own flags, not from the array the block came
                // from. Exception wins over Type1, and with neither flag set the program is Week.
                var type = programModel.TypeModel.Exception
                    ? ProgramType.Exception
                    : programModel.TypeModel.Type1
                        ? ProgramType.Calendar
                        : ProgramType.Week;

                // Programs are grouped per type, so this code gives a channel at most one
                // ProgramsModel per type. The first program of a type creates the group, and later
                // ones append to it.
                var programsModel = channelModel.Programs.FirstOrDefault(p => p.Type == type);
                if (programsModel == null)
                {
                    programsModel = new ProgramsModel
                    {
                        Type = type,
                    };

                    channelModel.Programs.Add(programsModel);
                }

                ConvertProgram(programsModel, type, programModel);
            }
        }

        private void ConvertProgram(ProgramsModel programsModel, ProgramType type, ProgramModel programModel)
        {
            var pt = programModel.TypeModel;

            // Agreed is always 1. For exception programs, Type0 gives Excludes, otherwise Type1
            // gives Includes, otherwise WithPeriod. Non-exception programs always get Includes.
            // Each flag becomes 1 or 0, with one field per weekday for switching on and one for
            // switching off.
            var programModelXml = new AlnoNo.Core.Arp.Xml.Models.ProgramModel()
            {
                Agreed = 1,
                ProgramType = type,
                ExceptionType = pt.Exception
                    ? pt.Type0
                        ? ExceptionType.ExceptionExcludes
                        : pt.Type1
                            ? ExceptionType.ExceptionIncludes
                            : ExceptionType.ExceptionWithPeriod
                    : ExceptionType.ExceptionIncludes,
                Period = programModel.TypeModel.Period ? 1 : 0,
                MonOn = programModel.WeekDaysOn.IsMonday ? 1 : 0,
                TueOn = programModel.WeekDaysOn.IsTuesday ? 1 : 0,
                WedOn = programModel.WeekDaysOn.IsWednesday ? 1 : 0,
                ThuOn = programModel.WeekDaysOn.IsThursday ? 1 : 0,
                FriOn = programModel.WeekDaysOn.IsFriday ? 1 : 0,
                SatOn = programModel.WeekDaysOn.IsSaturday ? 1 : 0,
                SunOn = programModel.WeekDaysOn.IsSunday ? 1 : 0,

                MonOff = programModel.WeekDaysOff.IsMonday ? 1 : 0,
                TueOff = programModel.WeekDaysOff.IsTuesday ? 1 : 0,
                WedOff = programModel.WeekDaysOff.IsWednesday ? 1 : 0,
                ThuOff = programModel.WeekDaysOff.IsThursday ? 1 : 0,
                FriOff = programModel.WeekDaysOff.IsFriday ? 1 : 0,
                SatOff = programModel.WeekDaysOff.IsSaturday ? 1 : 0,
                SunOff = programModel.WeekDaysOff.IsSunday ? 1 : 0,
            };



            if (type != ProgramType.Week)
            {
                // Only calendar and exception programs get date fields; week programs leave them
                // unset. Ch4 selects which of the two encodings below the date bytes use.
                programModelXml.FloatingHoliday = pt.Ch4 ? 1 : 0;

                if(programModelXml.FloatingHoliday == 1)
                {
                    // The year byte is taken as an offset from 2000, so a decoded 24 becomes 2024.
                    // A decoded 0 stays 0 and is passed to EasterDate.GetDate unchanged.
                    int yearStart = _dataConverter.ConvertBinary(programModel.StartYear);
                    if (yearStart > 0)
                        yearStart += 2000;

                    // In this mode the month and day bytes hold a signed 16-bit offset instead of
                    // a date. BitConverter builds it in machine byte order, which puts the month
                    // byte low on little-endian hosts: month 0xF9 with day 0xFF gives -7.
                    // EasterDate.GetDate turns offset and year into the start date.
                    programModelXml.StartDaysToEastern = BitConverter.ToInt16(new byte[] { programModel.StartMonth.Byte, programModel.StartDay.Byte }, 0);
                    programModelXml.SetStartDate(EasterDate.GetDate(programModelXml.StartDaysToEastern, yearStart));

                    int yearEnd = _dataConverter.ConvertBinary(programModel.EndYear);
                    if (yearEnd > 0)
                        yearEnd += 2000;
                    // The end date is built the same way from the end month and day bytes and the
                    // end year.
                    programModelXml.EndDaysToEastern = BitConverter.ToInt16(new byte[] { programModel.EndMonth.Byte, programModel.EndDay.Byte }, 0);
                    programModelXml.SetEndDate(EasterDate.GetDate(programModelXml.EndDaysToEastern, yearEnd));
                }
                else
                {
                    // Here the bytes are a plain date. The year goes through ConvertBinaryYear
                    // rather than the manual 2000 offset of the floating branch.
                    programModelXml.StartDay = _dataConverter.ConvertBinary(programModel.StartDay);
                    programModelXml.StartMonth = _dataConverter.ConvertBinary(programModel.StartMonth);
                    programModelXml.StartYear = _dataConverter.ConvertBinaryYear(programModel.StartYear);

                    programModelXml.EndDay = _dataConverter.ConvertBinary(programModel.EndDay);
                    programModelXml.EndMonth = _dataConverter.ConvertBinary(programModel.EndMonth);
                    programModelXml.EndYear = _dataConverter.ConvertBinaryYear(programModel.EndYear);
                }
            }

            // ConvertAstro looks at the three on-time bytes together. Only None and Second fill
            // the time fields; any other result leaves HourOn, MinuteOn and SecondOn unset.
            programModelXml.AstroOn = _dataConverter.ConvertAstro(programModel.HourOn, programModel.MinuteOn, programModel.SecondOn);
            switch (programModelXml.AstroOn)
            {
                case (int)Astro.None:
                    programModelXml.HourOn = _dataConverter.ConvertBinary(programModel.HourOn);
                    programModelXml.MinuteOn = _dataConverter.ConvertBinary(programModel.MinuteOn);
                    programModelXml.SecondOn = _dataConverter.ConvertBinary(programModel.SecondOn);
                    break;

                // For Astro.Second the time is read from the start date bytes. For calendar and
                // exception programs those same bytes therefore feed both the date above and this
                // time.
                case (int)Astro.Second:
                    programModelXml.HourOn = _dataConverter.ConvertBinary(programModel.StartDay);
                    programModelXml.MinuteOn = _dataConverter.ConvertBinary(programModel.StartMonth);
                    programModelXml.SecondOn = _dataConverter.ConvertBinary(programModel.StartYear);
                    break;
            }


            // The switch-off time follows the same rule, with the end date bytes as the
            // alternative source.
            programModelXml.AstroOff = _dataConverter.ConvertAstro(programModel.HourOff, programModel.MinuteOff, programModel.SecondOff);
            switch (programModelXml.AstroOff)
            {
                case (int)Astro.None:
                    programModelXml.HourOff = _dataConverter.ConvertBinary(programModel.HourOff);
                    programModelXml.MinuteOff = _dataConverter.ConvertBinary(programModel.MinuteOff);
                    programModelXml.SecondOff = _dataConverter.ConvertBinary(programModel.SecondOff);
                    break;

                case (int)Astro.Second:
                    programModelXml.HourOff = _dataConverter.ConvertBinary(programModel.EndDay);
                    programModelXml.MinuteOff = _dataConverter.ConvertBinary(programModel.EndMonth);
                    programModelXml.SecondOff = _dataConverter.ConvertBinary(programModel.EndYear);
                    break;
            }

            programsModel.Programs.Add(programModelXml);
        }

        private void ConvertFile(FileModel fileModel, EEPromModel eepromModel)
        {
            // The version is a fixed constant, not read from the EEPROM. The clock type is written
            // both here and into Settings.
            fileModel.Version = FileModel.DefaultVersion;
            fileModel.ClockType = eepromModel.ChannelData.ClockType;
        }

        /// <summary>
        /// de-DE formats the threshold numbers with a comma as the decimal separator, for example
        /// 2,5 rather than 2.5.
        /// </summary>
        private static readonly CultureInfo GermanCultureInfo = new CultureInfo("de-DE");

        private void ConvertSettings(SettingsModel settingsModel, EEPromModel eepromModel)
        {
            settingsModel.ClockType = eepromModel.ChannelData.ClockType;
            settingsModel.ExpertModeActive = eepromModel.ExpertModeActive;
            settingsModel.ContingencyFlagActivated = eepromModel.ContingencyFlagActivated;
            settingsModel.SyncFlagActivated = eepromModel.SyncFlagActivated;

            // This enum cast and those below do not check the raw value. An unknown number becomes
            // an undefined enum value instead of causing a failure.
            settingsModel.SummerTimeType = (SummerTimeType)eepromModel.Summertime.Type;
            settingsModel.SummerTimeFromDay = _dataConverter.ConvertBinary(eepromModel.Summertime.Range.FromDay);
            settingsModel.SummerTimeFromMonth = _dataConverter.ConvertBinary(eepromModel.Summertime.Range.FromMonth);
            settingsModel.SummerTimeYear = _dataConverter.ConvertBinaryYear(eepromModel.Summertime.Range.FromYear);
            settingsModel.SummerTimeToDay = _dataConverter.ConvertBinary(eepromModel.Summertime.Range.ToDay);
            settingsModel.SummerTimeToMonth = _dataConverter.ConvertBinary(eepromModel.Summertime.Range.ToMonth);
            settingsModel.SummerTimeYear = _dataConverter.ConvertBinaryYear(eepromModel.Summertime.Range.ToYear);

            // Length and Width each carry a value plus a direction flag, while their minute parts
            // come from separate EEPROM fields.
            settingsModel.LengthMinute = eepromModel.LengthMinute;
            settingsModel.Length = eepromModel.Length.Value;
            settingsModel.EastWest = eepromModel.Length.EastWest;

            settingsModel.WidthMinute = eepromModel.WidthMinute;
            settingsModel.Width = eepromModel.Width.Value;
            settingsModel.NorthSouth = eepromModel.Width.NorthSouth;

            // ConvertTimeZone splits the single stored time-zone value into hour, minute and a
            // direction through out parameters.
            _dataConverter.ConvertTimeZone(eepromModel.TimeZone, out int hour, out int minute, out int eastWest);
            settingsModel.TimezoneHour = hour;
            settingsModel.TimezoneMinute = minute;
            settingsModel.TimezoneEastWest = eastWest;

            settingsModel.HolidayFromDay = _dataConverter.ConvertBinary(eepromModel.Holiday.Range.FromDay);
            settingsModel.HolidayFromMonth = _dataConverter.ConvertBinary(eepromModel.Holiday.Range.FromMonth);
            settingsModel.HolidayFromYear = _dataConverter.ConvertBinaryYear(eepromModel.Holiday.Range.FromYear);
            settingsModel.HolidayToDay = _dataConverter.ConvertBinary(eepromModel.Holiday.Range.ToDay);
            settingsModel.HolidayToMonth = _dataConverter.ConvertBinary(eepromModel.Holiday.Range.ToMonth);
            settingsModel.HolidayToYear = _dataConverter.ConvertBinaryYear(eepromModel.Holiday.Range.ToYear);

            settingsModel.HolidayProgram = (HolidayProgramType)eepromModel.Holiday.Program;
            settingsModel.HolidayMode = eepromModel.Holiday.Mode;

            // Lux-capable clocks reuse the correction factor byte pairs: ConvertDouble combines
            // each pair into one threshold written as a string. For those clocks the
            // single-channel factor properties stay unset.
            if (settingsModel.ClockType.CanLux())
            {
                settingsModel.ThresholdOn = _dataConverter.ConvertDouble(eepromModel.SunriseCorrectionFactor, eepromModel.SunsetCorrectionFactor).ToString(GermanCultureInfo);
                settingsModel.ThresholdOff = _dataConverter.ConvertDouble(eepromModel.SunriseCorrectionFactor2, eepromModel.SunsetCorrectionFactor2).ToString(GermanCultureInfo);
                // The first delay byte is the high byte: SwitchDelay1 = 1 and SwitchDelay2 = 44
                // give 256 + 44 = 300.
                settingsModel.SwitchDelay = (eepromModel.SwitchDelay1 << 8) | eepromModel.SwitchDelay2;
            }
            else
            {
                settingsModel.SunriseCorrectFactor = _dataConverter.ConvertBinary(eepromModel.SunriseCorrectionFactor);
                settingsModel.SunsetCorrectFactor = _dataConverter.ConvertBinary(eepromModel.SunsetCorrectionFactor);
            }

            settingsModel.OffsetType = (OffsetType)eepromModel.OffsetType;
            settingsModel.ChangeChannel = (ChangeChannelType)eepromModel.ChangeChannel;
            settingsModel.ControlInputFunction = (ControlTypeFunctionType)eepromModel.ControlInputFunction;

            // The delay is one timestamp, split into hour, minute and second by three separate
            // calls.
            settingsModel.DelayHour = _dataConverter.ConvertTimestampToHour(eepromModel.Delay.Value);
            settingsModel.DelayMinute = _dataConverter.ConvertTimestampToMinute(eepromModel.Delay.Value);
            settingsModel.DelaySecond = _dataConverter.ConvertTimestampToSecond(eepromModel.Delay.Value);

            // LexicII stores cyclic times as separate hour, minute and second fields with
            // CyclicActivate. Other format versions keep a flag and single timestamps, which are
            // split the same way as the delay.
            if (eepromModel.FormatVersion == (int)FormatVersion.LexicII)
            {
                settingsModel.CyclicActivate = eepromModel.CyclicActivate;
                settingsModel.CyclicTimeHour = _dataConverter.ConvertBinary(eepromModel.CyclicTime.Hour);
                settingsModel.CyclicTimeMinute = _dataConverter.ConvertBinary(eepromModel.CyclicTime.Minute);
                settingsModel.CyclicTimeSecond = _dataConverter.ConvertBinary(eepromModel.CyclicTime.Second);

                settingsModel.CyclicOnTimeHour = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime.Hour);
                settingsModel.CyclicOnTimeMinute = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime.Minute);
                settingsModel.CyclicOnTimeSecond = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime.Second);
            }
            else
            {
                settingsModel.CyclicActivate = eepromModel.CyclicFlag;
                settingsModel.CyclicTimeHour = _dataConverter.ConvertTimestampToHour(eepromModel.CyclicTimestamp.Value);
                settingsModel.CyclicTimeMinute = _dataConverter.ConvertTimestampToMinute(eepromModel.CyclicTimestamp.Value);
                settingsModel.CyclicTimeSecond = _dataConverter.ConvertTimestampToSecond(eepromModel.CyclicTimestamp.Value);

                settingsModel.CyclicOnTimeHour = _dataConverter.ConvertTimestampToHour(eepromModel.CyclicOnTimestamp.Value);
                settingsModel.CyclicOnTimeMinute = _dataConverter.ConvertTimestampToMinute(eepromModel.CyclicOnTimestamp.Value);
                settingsModel.CyclicOnTimeSecond = _dataConverter.ConvertTimestampToSecond(eepromModel.CyclicOnTimestamp.Value);
            }

            // Only the first entry of the quarter offset array is read. The sign comes from
            // PlusMinus on the hour byte, and the hour comes from ConvertBinaryWithOffset on that
            // same byte.
            settingsModel.SunriseOffsetPlusMinus = eepromModel.SunriseSunsetQuarterOffsets1[0].SunriseOffsetHour.PlusMinus;
            settingsModel.SunriseOffsetHour = _dataConverter.ConvertBinaryWithOffset(eepromModel.SunriseSunsetQuarterOffsets1[0].SunriseOffsetHour);
            settingsModel.SunriseOffsetMinute = _dataConverter.ConvertBinary(eepromModel.SunriseSunsetQuarterOffsets1[0].SunriseOffsetMinute);
            settingsModel.SunsetOffsetPlusMinus = eepromModel.SunriseSunsetQuarterOffsets1[0].SunsetOffsetHour.PlusMinus;
            settingsModel.SunsetOffsetHour = _dataConverter.ConvertBinaryWithOffset(eepromModel.SunriseSunsetQuarterOffsets1[0].SunsetOffsetHour);
            settingsModel.SunsetOffsetMinute = _dataConverter.ConvertBinary(eepromModel.SunriseSunsetQuarterOffsets1[0].SunsetOffsetMinute);

            // Second-channel settings are filled only for clocks with at least two channels.
            // SunriseCorrectFactor2 and SunsetCorrectFactor2 are set here from the same bytes the
            // lux branch turns into ThresholdOff.
            if (eepromModel.ChannelData.ClockType.GetClockChannelCount() >= 2)
            {
                settingsModel.CyclicActivate2 = eepromModel.CyclicActivate2;
                settingsModel.CyclicTimeHour2 = _dataConverter.ConvertBinary(eepromModel.CyclicTime2.Hour);
                settingsModel.CyclicTimeMinute2 = _dataConverter.ConvertBinary(eepromModel.CyclicTime2.Minute);
                settingsModel.CyclicTimeSecond2 = _dataConverter.ConvertBinary(eepromModel.CyclicTime2.Second);

                settingsModel.CyclicOnTimeHour2 = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime2.Hour);
                settingsModel.CyclicOnTimeMinute2 = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime2.Minute);
                settingsModel.CyclicOnTimeSecond2 = _dataConverter.ConvertBinary(eepromModel.CyclicOnTime2.Second);

                settingsModel.SunriseCorrectFactor2 = _dataConverter.ConvertBinary(eepromModel.SunriseCorrectionFactor2);
                settingsModel.SunsetCorrectFactor2 = _dataConverter.ConvertBinary(eepromModel.SunsetCorrectionFactor2);

                settingsModel.SunriseOffsetPlusMinus2 = eepromModel.SunriseSunsetQuarterOffsets2[0].SunriseOffsetHour.PlusMinus;
                settingsModel.SunriseOffsetHour2 = _dataConverter.ConvertBinaryWithOffset(eepromModel.SunriseSunsetQuarterOffsets2[0].SunriseOffsetHour);
                settingsModel.SunriseOffsetMinute2 = _dataConverter.ConvertBinary(eepromModel.SunriseSunsetQuarterOffsets2[0].SunriseOffsetMinute);
                settingsModel.SunsetOffsetPlusMinus2 = eepromModel.SunriseSunsetQuarterOffsets2[0].SunsetOffsetHour.PlusMinus;
                settingsModel.SunsetOffsetHour2 = _dataConverter.ConvertBinaryWithOffset(eepromModel.SunriseSunsetQuarterOffsets2[0].SunsetOffsetHour);
                settingsModel.SunsetOffsetMinute2 = _dataConverter.ConvertBinary(eepromModel.SunriseSunsetQuarterOffsets2[0].SunsetOffsetMinute);
            }
        }
    }
}
