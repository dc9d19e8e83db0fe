using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Components.Astro;
using Xunit;

namespace AlnoNo.Tests.Core
{
    public class AstroAndChartTests
    {
        [Fact]
        public void SunriseAndSunsetFollowLocationSummerTimeAndOffset()
        {
            var berlin = new SettingsModel { Width = 52, WidthMinute = 31, Length = 13, LengthMinute = 24, TimezoneHour = 1 };
            var dst = new DaylightSavingTimeProvider().ForEurope(2026);
            berlin.SummerTimeFromDay = dst.From.Day;
            berlin.SummerTimeFromMonth = dst.From.Month;
            berlin.SummerTimeToDay = dst.To.Day;
            berlin.SummerTimeToMonth = dst.To.Month;
            berlin.SummerTimeYear = 2026;

            var winter = new AstroCalculator().GetAstro(new DateTime(2026, 12, 21), berlin, 0);
            var summer = new AstroCalculator().GetAstro(new DateTime(2026, 6, 21), berlin, 0);
            berlin.SunsetOffsetHour = 1;
            var summerWithOffset = new AstroCalculator().GetAstro(new DateTime(2026, 6, 21), berlin, 0);

            var usaDst = new DaylightSavingTimeProvider().ForUSA(2026);
            Assert.Equal((new DateTime(2026, 3, 29), new DateTime(2026, 10, 25)), (dst.From.Date, dst.To.Date));
            Assert.Equal((new DateTime(2026, 3, 8), new DateTime(2026, 11, 1)), (usaDst.From.Date, usaDst.To.Date));
            Assert.InRange(winter.Sunrise, 8.1, 8.4);
            Assert.InRange(winter.Sunset, 15.8, 16.1);
            Assert.InRange(summer.Sunrise, 4.6, 4.9);
            Assert.InRange(summer.Sunset, 21.4, 21.7);
            Assert.Equal(summer.Sunset + 1, summerWithOffset.Sunset, 3);
        }

        [Fact]
        public void EasterAndDaysRelativeToIt()
        {
            Assert.Equal(new DateTime(2026, 4, 5), EasterDate.CalculateEaster(2026));
            Assert.Equal(new DateTime(2027, 5, 6), EasterDate.GetDate(39, 2027));
            Assert.Equal(-2, EasterDate.CalculateDayOffset(new DateTime(2026, 4, 3)));
        }

        [Fact]
        public void YearChartHoldsTheWeekProgramOnItsDaysAndTheAstroTimes()
        {
            var settings = new SettingsModel { ClockType = ClockType.DY11 };
            var programs = new List<ProgramModel>
            {
                new ProgramModel { Agreed = 1, ProgramType = ProgramType.Week, MonOn = 1, MonOff = 1, HourOn = 6, HourOff = 8 }
            };

            var days = new RangeCalculator().CalculateProgramYearRangeCollections(programs, settings, 0, false, new DateTime(2026, 5, 4), new DateTime(2026, 5, 17));

            Assert.Equal(14, days.Count);
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 }, days.Select(d => d.Reduce().Count()));
            Assert.Equal((360.0, 480.0), (days[7].Reduce().Single().Start, days[7].Reduce().Single().End));
            Assert.InRange(days[0].Astro.Value.Start, 5 * 60, 6 * 60);
            Assert.InRange(days[0].Astro.Value.End, 20 * 60, 21 * 60);

            var bar = new ChartValueProvider(false).GetChartValues(days[0], 1440).ToList();
            Assert.Equal(new[] { (360.0, false), (120.0, true), (960.0, false) }, bar.Select(v => (v.Value, v.IsOn)));
        }
    }
}
