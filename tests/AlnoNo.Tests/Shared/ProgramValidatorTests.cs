/*
 * Checks ProgramValidator results against clock settings. Every case starts from a valid calendar
 * program that switches on Wednesdays from 8:00 to 9:00 in March 2027 and changes one thing.
 */
using System;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using Xunit;
using static AlnoNo.Components.ProgramValidator.ValidationResult;

namespace AlnoNo.Tests.Shared
{
    public class ProgramValidatorTests
    {
        /// <summary>
        /// Applies the change to a fresh valid program, so each case differs from the valid one
        /// only by that change.
        /// </summary>
        private static ProgramModel Program(Action<ProgramModel> change)
        {
            var program = new ProgramModel { Agreed = 1, ProgramType = ProgramType.Calendar, WedOn = 1, WedOff = 1, HourOn = 8, HourOff = 9,
                StartDay = 1, StartMonth = 3, StartYear = 2027, EndDay = 31, EndMonth = 3, EndYear = 2027 };
            change(program);
            return program;
        }

        [Fact]
        public void RefusesWhatTheClockCannotSwitch()
        {
            var validator = new ProgramValidator();
            var dy22 = ClockType.DY22.GetClockSettings();

            Assert.Equal(Ok, validator.Validate(Program(p => { }), dy22));
            Assert.Equal(NoOnDays, validator.Validate(Program(p => { p.WedOn = 0; p.WedOff = 0; }), dy22));
            Assert.Equal(OnOffDaysMismatch, validator.Validate(Program(p => p.ThuOff = 1), dy22));
            // An off time equal to the on time is refused; once AstroOff is set, the same pair is
            // accepted.
            Assert.Equal(OnOffTimeIdentical, validator.Validate(Program(p => p.HourOff = 8), dy22));
            Assert.Equal(Ok, validator.Validate(Program(p => { p.HourOff = 8; p.AstroOff = 1; }), dy22));
            // D21 refuses astro switching, while D21Lux accepts the same program with both astro
            // flags set.
            Assert.Equal(SwitchTypeMismatch, validator.Validate(Program(p => p.AstroOn = 1), ClockType.D21.GetClockSettings()));
            Assert.Equal(Ok, validator.Validate(Program(p => { p.AstroOn = 1; p.AstroOff = 1; }), ClockType.D21Lux.GetClockSettings()));
            // An end of 28 February is before the 1 March start and is refused; with Period set,
            // the same dates are accepted.
            Assert.Equal(StartDateIsAfterEndDate, validator.Validate(Program(p => { p.EndDay = 28; p.EndMonth = 2; }), dy22));
            Assert.Equal(Ok, validator.Validate(Program(p => { p.EndDay = 28; p.EndMonth = 2; p.Period = 1; }), dy22));
            // An off exception needs no on-days.
            Assert.Equal(Ok, validator.Validate(Program(p => { p.ProgramType = ProgramType.Exception; p.ExceptionType = ExceptionType.ProgOff; p.WedOn = 0; p.WedOff = 0; }), dy22));
        }
    }
}
