/*
 * Checks the astronomical and chart helpers: sunrise and sunset from location, summer time and
 * sunset offset; Easter arithmetic; and summer time periods derived from the European and US rules
 * and from a time zone's own rules. RangeCalculator turns programs into per-day collections of
 * minute ranges, with the astro window attached, and ChartValueProvider turns one day's collection
 * into consecutive bar segments. Times from AstroCalculator are compared as hours of the day,
 * while ranges and bar segments are minutes from midnight.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.Core.Components.Astro;
using AlnoNo.Core.Components.Charting;
using Xunit;
using Range = AlnoNo.Core.Components.Range;

namespace AlnoNo.Tests.Core
{
    public class AstroAndChartTests
    {
        [Fact]
        public void SunriseAndSunsetFollowLocationSummerTimeAndOffset()
        {
            // Berlin's location, with TimezoneHour 1; the summer time window is copied from
            // ForEurope so that the June date falls inside it.
            var berlin = new SettingsModel { Width = 52, WidthMinute = 31, Length = 13, LengthMinute = 24, TimezoneHour = 1 };
            var dst = new DaylightSavingTimeProvider().ForEurope(2026);
            berlin.SummerTimeFromDay = dst.From.Day;
            berlin.SummerTimeFromMonth = dst.From.Month;
            berlin.SummerTimeToDay = dst.To.Day;
            berlin.SummerTimeToMonth = dst.To.Month;
            berlin.SummerTimeYear = 2026;

            var winter = new AstroCalculator().GetAstro(new DateTime(2026, 12, 21), berlin, 0);
            var summer = new AstroCalculator().GetAstro(new DateTime(2026, 6, 21), berlin, 0);
            // A SunsetOffsetHour of 1 must move the sunset exactly one hour later, compared to 3
            // decimal places.
            berlin.SunsetOffsetHour = 1;
            var summerWithOffset = new AstroCalculator().GetAstro(new DateTime(2026, 6, 21), berlin, 0);

            var usaDst = new DaylightSavingTimeProvider().ForUSA(2026);
            // In 2026 European summer time runs from the last Sunday in March (29th) to the last
            // Sunday in October (25th), and US summer time from the second Sunday in March (8th)
            // to the first Sunday in November (1st).
            Assert.Equal((new DateTime(2026, 3, 29), new DateTime(2026, 10, 25)), (dst.From.Date, dst.To.Date));
            Assert.Equal((new DateTime(2026, 3, 8), new DateTime(2026, 11, 1)), (usaDst.From.Date, usaDst.To.Date));
            // Winter values are in standard time; the June values include the summer time hour.
            Assert.InRange(winter.Sunrise, 8.1, 8.4);
            Assert.InRange(winter.Sunset, 15.8, 16.1);
            Assert.InRange(summer.Sunrise, 4.6, 4.9);
            Assert.InRange(summer.Sunset, 21.4, 21.7);
            Assert.Equal(summer.Sunset + 1, summerWithOffset.Sunset, 3);
        }

        [Fact]
        public void EasterAndDaysRelativeToIt()
        {
            // Easter 2027 is 28 March, and 39 days later is 6 May; 3 April 2026 is 2 days before
            // Easter on 5 April.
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

            // 4 May 2026 is a Monday, so the 14 days from 4 to 17 May hold exactly two Mondays, at
            // index 0 and index 7.
            var days = new RangeCalculator().CalculateProgramYearRangeCollections(programs, settings, 0, false, new DateTime(2026, 5, 4), new DateTime(2026, 5, 17));

            Assert.Equal(14, days.Count);
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0 }, days.Select(d => d.Reduce().Count()));
            // 6:00 to 8:00 becomes the range 360 to 480 minutes.
            Assert.Equal((360.0, 480.0), (days[7].Reduce().Single().Start, days[7].Reduce().Single().End));
            // The astro window is in minutes, so sunrise is expected between 5:00 and 6:00 and
            // sunset between 20:00 and 21:00.
            Assert.InRange(days[0].Astro.Value.Start, 5 * 60, 6 * 60);
            Assert.InRange(days[0].Astro.Value.End, 20 * 60, 21 * 60);

            var bar = new ChartValueProvider(false).GetChartValues(days[0], 1440).ToList();
            // The bar splits the 1440-minute day into 360 minutes off, 120 on and 960 off.
            Assert.Equal(new[] { (360.0, false), (120.0, true), (960.0, false) }, bar.Select(v => (v.Value, v.IsOn)));
        }

        [Fact]
        public void SouthernSummerTimeEndsInTheNextYearAlsoWhenTheZonesRulesStopAfterThisYear()
        {
            // Summer time starts on the first Sunday in October and ends on the first Sunday in
            // April, and the zone's only rule stops on 31 December 2026.
            var start = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 0, 0), 10, 1, DayOfWeek.Sunday);
            var end = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 3, 0, 0), 4, 1, DayOfWeek.Sunday);
            var rule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(new DateTime(2020, 1, 1), new DateTime(2026, 12, 31), TimeSpan.FromHours(1), start, end);
            var zone = TimeZoneInfo.CreateCustomTimeZone("South", TimeSpan.FromHours(10), "South", "South", "South summer", new[] { rule });

            var dst = new DaylightSavingTimeProvider().ForTimeZone(zone, 2026);

            // The end is still taken from 2027: the first Sunday in April 2027 is 4 April.
            Assert.Equal((new DateTime(2026, 10, 4), new DateTime(2027, 4, 4)), (dst.From, dst.To));
        }

        [Fact]
        public void OffExceptionRemovesOnlyTheTimeItCoversFromTheDay()
        {
            var programs = new List<ProgramModel>
            {
                new ProgramModel { Agreed = 1, ProgramType = ProgramType.Week, MonOn = 1, MonOff = 1, HourOn = 18, HourOff = 20 },
                new ProgramModel { Agreed = 1, ProgramType = ProgramType.Exception, ExceptionType = ExceptionType.ProgOff, StartYear = 2026, StartMonth = 5, StartDay = 4, EndYear = 2026, EndMonth = 5, EndDay = 4, MonOn = 1, MonOff = 1, HourOn = 8, HourOff = 10 }
            };

            // An off exception from 8:00 to 10:00 on the same Monday as an 18:00 to 20:00 week
            // program, for a single-day range.
            var days = new RangeCalculator().CalculateProgramYearRangeCollections(programs, new SettingsModel { ClockType = ClockType.DY11 }, 0, false, new DateTime(2026, 5, 4), new DateTime(2026, 5, 4));

            // Only the week program's range, 1080 to 1200 minutes, remains.
            Assert.Equal(new[] { (1080.0, 1200.0) }, days[0].Reduce().Select(r => (r.Start, r.End)));
        }

        [Fact]
        public void ProgramYearRangeEndsOnTheEndDayAndKeepsTheMonthsAfterASkippedStartDay()
        {
            var calculator = new RangeCalculator();

            var withinOneMonth = calculator.CalculateProgramYearRange(new ProgramModel { StartMonth = 1, StartDay = 10, EndMonth = 1, EndDay = 20 }, new SettingsModel(), 0, false);
            // A start on day 29 of January with an end of 10 February is the case the test name
            // refers to.
            var fromDay29OfTheShortMonth = calculator.CalculateProgramYearRange(new ProgramModel { StartMonth = 1, StartDay = 29, EndMonth = 2, EndDay = 10 }, new SettingsModel(), 0, false);

            // Both expected results are single ranges ten units wide.
            Assert.Equal(new[] { (41.0, 51.0) }, withinOneMonth.Select(r => (r.Start, r.End)));
            Assert.Equal(new[] { (59.0, 69.0) }, fromDay29OfTheShortMonth.Select(r => (r.Start, r.End)));
        }

        [Fact]
        public void AstroBarShowsTheWindowBeforeALaterRangeAndFillsTheDay()
        {
            // An astro window from 300 to 1200 minutes with an on range from 600 to 900.
            var day = new RangeCollection { Astro = new Range(300, 1200) };
            day.Add(new Range(600, 900));

            var bar = new ChartValueProvider().GetChartValues(day, 1440).ToList();

            // The first segment, 0 to 300, is off outside the astro window; the next, 300 to 600,
            // is off inside it.
            Assert.Equal(new[] { (300.0, false, false), (300.0, false, true) }, bar.Take(2).Select(v => (v.Value, v.IsOn, v.IsAstro)));
            // The segments together cover the whole day.
            Assert.Equal(1440.0, bar.Sum(v => v.Value));
        }

        [Fact]
        public void MonthDayLabelsUseTheGivenCulture()
        {
            var formatter = new MonthDayValueFormatter(new DateTime(2026, 1, 1));
            var french = new CultureInfo("fr-FR");

            // Day value 31 counted from 1 January is 1 February; with 365 as the second argument
            // only the month is shown, and with 30 the day and month are shown.
            Assert.Equal(("févr.", "1 févr."), (formatter.Format(31, 365, french), formatter.Format(31, 30, french)));
        }

        [Fact]
        public void ProgramTimesAndItemsAreFoundByValue()
        {
            // HourOn 6 gives an on time of 6:00 that equals a separately built TimeInfo by value.
            Assert.Contains(new TimeInfo(new TimeSpan(6, 0, 0), false), new[] { new ProgramModel { HourOn = 6 }.GetOnTime() });
            // IndexOf passes over the null entry and finds "Garden" at index 1.
            Assert.Equal(1, new List<string> { null, "Garden" }.AsEnumerable().IndexOf("Garden"));
        }
    }
}
