/*
 * Round-trips ARP projects between the XML model and the clock's binary image and checks what
 * survives each step. CreateProject builds a shared sample whose second channel holds week,
 * calendar and exception programs. The tests write that sample to XML text and read it back,
 * convert it with ArpXmlToBinaryConverter, serialize it to bytes, deserialize it and convert it
 * back with ArpBinaryToXmlConverter. Further tests cover splitting week programs across image
 * channels, refusing old file versions, skipping programs a clock cannot hold, reading legacy XML,
 * short images, clock variants and Normalize.
 */
using System;
using System.IO;
using System.Linq;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Binary;
using AlnoNo.Core.Arp.Exceptions;
using AlnoNo.Core.Arp.Xml;
using AlnoNo.Core.Arp.Xml.Models;
using ProgramsModel = AlnoNo.Core.Arp.Xml.Models.ProgramsModel;
using Xunit;

namespace AlnoNo.Tests.Core
{
    public class ArpConversionTests
    {
        /// <summary>
        /// Leaves the first channel empty and puts every program on the second, so a round trip
        /// must keep channel positions and not just pack programs to the front. The second
        /// exception is floating: its days count from Easter, and Easter 2026 falls on 5 April, so
        /// -2 and 1 stand for 3 April and 6 April.
        /// </summary>
        private static DranebexModel CreateProject(ClockType clockType)
        {
            var model = new DranebexModel();
            model.File.ClockType = clockType;
            model.File.Settings.ClockType = clockType;
            model.File.Settings.SummerTimeType = SummerTimeType.USA;
            model.File.Settings.Width = 48;
            model.File.Settings.Length = 11;
            model.File.Settings.SunsetOffsetHour = 1;
            model.File.Settings.SunsetOffsetMinute = 15;
            model.File.Settings.SunsetOffsetPlusMinus = 1;
            model.File.Channels.Channels.Add(new ChannelModel());
            model.File.Channels.Channels.Add(new ChannelModel());
            var channel = model.File.Channels.Channels[1];
            channel.Programs.Add(new ProgramsModel
            {
                Type = ProgramType.Week,
                Programs =
                {
                    new ProgramModel { Agreed = 1, MonOn = 1, FriOn = 1, MonOff = 1, FriOff = 1, HourOn = 6, MinuteOn = 30, SecondOn = 5, HourOff = 22 },
                    new ProgramModel { Agreed = 1, SatOn = 1, SatOff = 1, AstroOn = 1, HourOff = 23, MinuteOff = 45 }
                }
            });
            channel.Programs.Add(new ProgramsModel
            {
                Type = ProgramType.Calendar,
                Programs = { new ProgramModel { Agreed = 1, Period = 1, StartDay = 24, StartMonth = 12, StartYear = 2026, EndDay = 6, EndMonth = 1, EndYear = 2027, SunOn = 1, SunOff = 1, HourOn = 7, HourOff = 9 } }
            });
            channel.Programs.Add(new ProgramsModel
            {
                Type = ProgramType.Exception,
                Programs =
                {
                    new ProgramModel { Agreed = 1, ExceptionType = ExceptionType.ProgOff, StartDay = 1, StartMonth = 5, StartYear = 2026, EndDay = 1, EndMonth = 5, EndYear = 2026 },
                    new ProgramModel { Agreed = 1, ExceptionType = ExceptionType.ProgOn, FloatingHoliday = 1, StartDaysToEastern = -2, EndDaysToEastern = 1, StartYear = 2026, EndYear = 2026 }
                }
            });
            return model;
        }

        [Fact]
        public void ProjectSurvivesFileAndClockImage()
        {
            var logManager = new TestLogManager();
            var xmlSerializer = new ArpXmlSerializer();
            var writer = new StringWriter();
            // Passing through XML text first means the binary step works on a deserialized model,
            // not on the object built in memory.
            xmlSerializer.SerializeToWriter(CreateProject(ClockType.DY22), writer);
            var fromFile = xmlSerializer.DeserializeFromReader(new StringReader(writer.ToString()));

            // Convert returns a wrapper whose Value is the binary model; serializing that gives
            // the raw image, which is then read back and converted to XML.
            var image = new ArpBinarySerializer().Serialize(new ArpXmlToBinaryConverter(logManager).Convert(fromFile).Value);
            var back = new ArpBinaryToXmlConverter(logManager).Convert(new ArpBinarySerializer().DeserializeFromBytes(image));

            // The image is expected to consist of whole 128-byte blocks.
            Assert.Equal(0, image.Length % 128);
            Assert.Equal(ClockType.DY22, back.File.ClockType);
            Assert.Equal(SummerTimeType.USA, back.File.Settings.SummerTimeType);
            Assert.Equal(48, back.File.Settings.Width);
            Assert.Equal((1, 1, 15), (back.File.Settings.SunsetOffsetPlusMinus, back.File.Settings.SunsetOffsetHour, back.File.Settings.SunsetOffsetMinute));
            Assert.Equal(2, back.File.Channels.Channels.Count);
            // Channel 0 had no programs and must come back empty instead of picking up channel 1's
            // programs.
            Assert.Empty(back.File.Channels.Channels[0].Programs);

            var programs = back.File.Channels.Channels[1].Programs;
            var week = programs.Single(p => p.Type == ProgramType.Week).Programs;
            Assert.Equal(2, week.Count);
            Assert.Equal((1, 1, 6, 30, 5, 22), (week[0].MonOn, week[0].FriOn, week[0].HourOn, week[0].MinuteOn, week[0].SecondOn, week[0].HourOff));
            // The on and off astro flags are kept apart: AstroOn returns as 1 while AstroOff stays
            // 0, and the off time 23:45 is intact.
            Assert.Equal((1, 0, 23, 45), (week[1].AstroOn, week[1].AstroOff, week[1].HourOff, week[1].MinuteOff));

            var calendar = programs.Single(p => p.Type == ProgramType.Calendar).Programs.Single();
            // The calendar span crosses the year end, from 24 December 2026 to 6 January 2027 with
            // Period 1, and must come back unchanged.
            Assert.Equal((1, 24, 12, 2026, 6, 1, 2027), (calendar.Period, calendar.StartDay, calendar.StartMonth, calendar.StartYear, calendar.EndDay, calendar.EndMonth, calendar.EndYear));

            var exceptions = programs.Single(p => p.Type == ProgramType.Exception).Programs;
            Assert.Equal(ExceptionType.ProgOff, exceptions[0].ExceptionType);
            Assert.Equal(ExceptionType.ProgOn, exceptions[1].ExceptionType);
            Assert.Equal((1, (short)-2, (short)1), (exceptions[1].FloatingHoliday, exceptions[1].StartDaysToEastern, exceptions[1].EndDaysToEastern));
            // The floating exception's start date is rebuilt from Easter: 5 April 2026 minus 2
            // days gives 3 April 2026.
            Assert.Equal(new DateTime(2026, 4, 3), new DateTime(exceptions[1].StartYear, exceptions[1].StartMonth, exceptions[1].StartDay));
        }

        [Fact]
        public void SingleChannelClockKeepsWeekProgramsBeyondTwentyEightInTheSecondImageChannelAndGetsThemBack()
        {
            var model = new DranebexModel();
            model.File.ClockType = ClockType.D21;
            // Puts 30 Monday programs on one channel of a D21 clock; HourOn runs 0 to 23 and then
            // wraps to 0 to 5.
            model.File.Channels.Channels.Add(new ChannelModel
            {
                Programs = { new ProgramsModel { Type = ProgramType.Week, Programs = Enumerable.Range(0, 30).Select(i => new ProgramModel { Agreed = 1, MonOn = 1, MonOff = 1, HourOn = i % 24 }).ToList() } }
            });

            var image = new ArpXmlToBinaryConverter(new TestLogManager()).Convert(model).Value;

            // The first image channel is expected to take 28 programs and the second the remaining
            // 2.
            Assert.Equal(28, image.ChannelData.Programs.ChannelWeekPrograms[0].ValidProgramCount);
            Assert.Equal(2, image.ChannelData.Programs.ChannelWeekPrograms[1].ValidProgramCount);
            // The overflow programs carry the Ch1 type flag, and the converter reads them back
            // into the single XML channel.
            Assert.True(image.ChannelData.Programs.ChannelWeekPrograms[1].Programs[1].TypeModel.Ch1);

            var back = new ArpBinaryToXmlConverter(new TestLogManager()).Convert(image).File.Channels.Channels.Single().Programs.Single().Programs;
            // All 30 programs return in their original order, which the wrapped hours 0..23, 0..5
            // make visible.
            Assert.Equal(Enumerable.Range(0, 30).Select(i => i % 24), back.Select(p => p.HourOn));
        }

        [Fact]
        public void ConversionRefusesFilesOlderThanVersionFive()
        {
            var model = CreateProject(ClockType.DY22);
            // Versions below 5 are refused, and the exception message is expected to name the
            // version, here "4.2".
            model.File.Version = new Version(4, 2);

            var exception = Assert.Throws<ArpXmlToBinaryConversionException>(() => new ArpXmlToBinaryConverter(new TestLogManager()).Convert(model));
            Assert.Contains("4.2", exception.Message);
        }

        [Fact]
        public void ProgramsOutsideTheClockAreSkippedAndLogged()
        {
            var logManager = new TestLogManager();
            // On a D11 clock the sample's programs sit on channel index 1, which the conversion
            // drops while logging "Invalid channel index 1".
            var model = CreateProject(ClockType.D11);
            model.File.Channels.Channels[1].Programs[0].Programs[0].Agreed = 0;

            var image = new ArpXmlToBinaryConverter(logManager).Convert(model).Value;

            // No image channel may end up holding valid programs.
            Assert.All(image.ChannelData.Programs.ChannelWeekPrograms, c => Assert.False(c.HasValidPrograms));
            Assert.Contains(logManager.Messages, m => m.StartsWith("Invalid channel index 1"));
        }

        [Fact]
        public void LegacyFileGetsSettingsAndProgramTypes()
        {
            // Legacy layout: Settings sits at the root beside File, and programs have no type of
            // their own beyond the enclosing Programs element.
            const string xml = "<ARP><Settings Width=\"40\" SummertimeType=\"0\" /><File Version=\"5.1\" ClockType=\"34\"><Channels><Channel Nr=\"1\">" +
                               "<Programs Type=\"2\"><Program Nr=\"1\" Agreed=\"1\" ExceptionType=\"2\" /></Programs></Channel></Channels></File></ARP>";

            var model = new ArpXmlSerializer().DeserializeFromReader(new StringReader(xml));

            // After reading, the root Settings are moved into File.Settings and the root property
            // is left null.
            Assert.Null(model.Settings);
            Assert.Equal(40, model.File.Settings.Width);
            Assert.Equal(SummerTimeType.None, model.File.Settings.SummerTimeType);
            Assert.Equal(ClockType.D11Astro, model.File.ClockType);
            Assert.Equal(new Version(5, 1), model.File.Version);
            // The program takes its ProgramType from the Type attribute of its Programs element,
            // and its ExceptionType is expected to read as Individual.
            Assert.Equal(ProgramType.Exception, model.File.Channels.Channels[0].Programs[0].Programs[0].ProgramType);
            Assert.Equal(ExceptionType.Individual, model.File.Channels.Channels[0].Programs[0].Programs[0].ExceptionType);
        }

        [Fact]
        public void ShortImageIsNoProject()
        {
            // A 100-byte buffer is not read as an image and yields null; converting null also
            // yields null instead of throwing.
            Assert.Null(new ArpBinarySerializer().DeserializeFromBytes(new byte[100]));
            Assert.Null(new ArpBinaryToXmlConverter(new TestLogManager()).Convert(null));
        }

        [Fact]
        public void VariantsShareTheBaseIdOnce()
        {
            // The variants of D21DCFGPS are D21Astro and D21DCFGPS itself, each listed once;
            // Unknown lists only itself.
            Assert.Equal(new[] { ClockType.D21Astro, ClockType.D21DCFGPS }, ClockType.D21DCFGPS.GetAssociatedVariants());
            Assert.Equal(new[] { ClockType.Unknown }, ClockType.Unknown.GetAssociatedVariants());
        }

        [Fact]
        public void NormalizeNumbersProgramsAndCompletesProgramTypes()
        {
            var model = CreateProject(ClockType.DY22);
            // Reversing channel 1's program lists puts the exception list first, which Normalize
            // has to put back in order.
            model.File.Channels.Channels[1].Programs.Reverse();

            model.Normalize();

            Assert.Equal(new[] { 1, 2 }, model.File.Channels.Channels.Select(c => c.Nr));
            // Normalize also gives the empty first channel one list for each of the three program
            // types, in the order week, calendar, exception.
            Assert.Equal(new[] { ProgramType.Week, ProgramType.Calendar, ProgramType.Exception }, model.File.Channels.Channels[0].Programs.Select(p => p.Type));
            Assert.Equal(new[] { ProgramType.Week, ProgramType.Calendar, ProgramType.Exception }, model.File.Channels.Channels[1].Programs.Select(p => p.Type));
            // Programs within a list are renumbered from 1.
            Assert.Equal(new[] { 1, 2 }, model.File.Channels.Channels[1].Programs[2].Programs.Select(p => p.Nr));

            // Turns the calendar program into a floating one from 1 April to 6 April 2026, so
            // Normalize can derive its Easter offsets.
            var movable = model.File.Channels.Channels[1].Programs[1].Programs.Single();
            movable.FloatingHoliday = 1;
            movable.StartDay = 1; movable.StartMonth = 4; movable.EndDay = 6; movable.EndMonth = 4; movable.EndYear = 2026;
            model.Normalize();
            // Easter 2026 is 5 April, so 1 April is 4 days before it (-4) and 6 April is 1 day
            // after (1).
            Assert.Equal(((short)-4, (short)1), (movable.StartDaysToEastern, movable.EndDaysToEastern));
        }
    }
}
