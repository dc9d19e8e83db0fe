using System;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;

namespace AlnoNo.Core.Arp.Xml.Extensions
{
    /// <summary>
    /// Provides extension methods for app <see cref="ProgramModel"/> in order to get and set dates, etc.
    /// </summary>
    public static class ProgramModelExtensions
    {
        /// <summary>
        /// Sets the <see cref="ProgramModel"/> to be yearly or not and adjusts <see cref="ProgramModel.StartDate"/> and <see cref="ProgramModel.EndDate"/> accordingly.
        /// </summary>
        /// <remarks>If the flag is set from yearly to not yearly the dates will be set to the base year.</remarks>
        /// <param name="programModel"><see cref="ProgramModel"/> to set the flag for.</param>
        /// <param name="isYearly">If true, the <see cref="ProgramModel"/> will be yearly.</param>
        public static void SetYearlyAndAdjustDates(this ProgramModel programModel, bool isYearly)
        {
            // Period acts as a flag, and any nonzero value counts as yearly. Nothing changes when
            // the state already matches.
            if ((programModel.Period != 0) == isYearly) return;
            programModel.Period = isYearly ? 1 : 0;

            // Period is set before the dates are read, so GetStartDate and GetEndDate use the
            // stored years rather than 2020. Both dates then move into the current year through
            // ChangeYear. If a stored year is 0, that date falls back to today.
            if (!isYearly)
            {
                var now = DateTime.Now;
                var start = GetStartDate(programModel);
                var end = GetEndDate(programModel);

                SetStartDate(programModel, start.ChangeYear(now.Year));
                SetEndDate(programModel, end.ChangeYear(now.Year));
            }
        }

        /// <summary>
        /// Returns true if the specified <see cref="ProgramModel"/> is an astro program.
        /// </summary>
        /// <remarks>The implementation differs from Windows SW, where it would only work for
        /// WeekProgram and ExceptionProgram-Program and where it would require both types astro.</remarks>
        /// <param name="programModel">The <see cref="ProgramModel"/>.</param>
        /// <returns>true if the specified <see cref="ProgramModel"/> is an astro program.</returns>
        public static bool IsAstro(this ProgramModel programModel)
        {
            // Only Astro.First counts, and either the on side or the off side is enough.
            if (programModel.AstroOn == (int)Astro.First) return true;
            if (programModel.AstroOff == (int)Astro.First) return true;
            return false;
        }

        /// <summary>
        /// Returns true if the specified <see cref="ProgramModel"/> is a lux program.
        /// </summary>
        /// <param name="programModel">The <see cref="ProgramModel"/>.</param>
        /// <returns>true if the specified <see cref="ProgramModel"/> is a lux program.</returns>
        public static bool IsLux(this ProgramModel programModel)
        {
            // Any code of 1 or above on either side counts.
            if (programModel.AstroOn >= 1) return true;
            if (programModel.AstroOff >= 1) return true;
            return false;
        }

        /// <summary>
        /// Returns the start <see cref="DateTime" /> for the specified <see cref="ProgramModel" />,
        /// and an optional <paramref name="year" />.
        /// </summary>
        /// <param name="programModel"><see cref="ProgramModel" />.</param>
        /// <param name="year">Optional year, defaults to <see cref="ProgramModel.StartYear" />, or 2020.</param>
        public static DateTime GetStartDate(this ProgramModel programModel, int year = 0)
        {
            if (year <= 0)
            {
                // Yearly non-week programs that are not floating holidays ignore StartYear and use
                // 2020. Week programs, non-yearly programs and floating holidays use the stored
                // year.
                if (programModel.ProgramType != ProgramType.Week && programModel.Period != 0 && programModel.FloatingHoliday == 0)
                {
                    year = 2020;
                }

                if (year <= 0) year = programModel.StartYear;
            }

            // Day, month and year must all be positive; otherwise today's date is returned.
            if (programModel.StartDay > 0 && programModel.StartMonth > 0 && year > 0)
            {
                try
                {
                    // 2020 is a leap year, so 29 Feb can be built before ChangeYear moves it to
                    // the target year.
                    return new DateTime(2020, programModel.StartMonth, programModel.StartDay).ChangeYear(year);
                }
                catch
                {
                    // An impossible month or day, such as 31 Apr, returns that year's Easter date
                    // instead of throwing.
                    return EasterDate.CalculateEaster(year);
                }
            }

            return DateTime.Now.Date;
        }

        /// <summary>
        /// All three parts are stored, so the year is kept even where GetStartDate later
        /// substitutes 2020.
        /// </summary>
        public static void SetStartDate(this ProgramModel programModel, DateTime dt)
        {
            programModel.StartYear = dt.Year;
            programModel.StartMonth = dt.Month;
            programModel.StartDay = dt.Day;
        }

        /// <summary>
        /// Returns the end <see cref="DateTime" /> for the specified <see cref="ProgramModel" />, and
        /// an optional <paramref name="year" />
        /// </summary>
        /// <param name="programModel"><see cref="ProgramModel" />.</param>
        /// <param name="year">
        /// Optional year, defaults to <see cref="ProgramModel.EndYear" />, or falls back to 2020.
        /// </param>
        public static DateTime GetEndDate(this ProgramModel programModel, int year = 0)
        {
            if (year <= 0)
            {
                // Uses the same year rule as GetStartDate, based on EndYear.
                if (programModel.ProgramType != ProgramType.Week && programModel.Period != 0 && programModel.FloatingHoliday == 0)
                {
                    year = 2020;
                }

                if (year <= 0) year = programModel.EndYear;
            }

            if (programModel.EndDay > 0 && programModel.EndMonth > 0 && year > 0)
            {
                try
                {
                    return new DateTime(2020, programModel.EndMonth, programModel.EndDay).ChangeYear(year);
                }
                catch
                {
                    // An impossible end date returns that year's Easter date, just as the start
                    // date does.
                    return EasterDate.CalculateEaster(year);
                }
            }

            return DateTime.Now.Date;
        }

        public static void SetEndDate(this ProgramModel programModel, DateTime dt)
        {
            programModel.EndYear = dt.Year;
            programModel.EndMonth = dt.Month;
            programModel.EndDay = dt.Day;
        }

        public static TimeInfo GetOnTime(this ProgramModel programModel, TimeSpan? astro = null)
        {
            // An astro on-time uses the given time, or 18:00 if none is given, and is flagged as
            // astro.
            if (programModel.AstroOn == (int)Astro.First) return new TimeInfo(astro ?? new TimeSpan(18, 0, 0), true);
            // Stored parts are clamped to 0–23, 0–59 and 0–59, so the result never exceeds
            // 23:59:59.
            return new TimeInfo(new TimeSpan(
                Math.Max(Math.Min(programModel.HourOn, 23), 0),
                Math.Max(Math.Min(programModel.MinuteOn, 59), 0),
                Math.Max(Math.Min(programModel.SecondOn, 59), 0)), false);
        }

        public static TimeInfo GetOffTime(this ProgramModel programModel, TimeSpan? astro = null)
        {
            // An astro off-time defaults to 06:00 when no time is given.
            if (programModel.AstroOff == (int)Astro.First) return new TimeInfo(astro ?? new TimeSpan(6, 0, 0), true);
            // An hour above 23, including the 24:00 written by SetOffTime, is read back as exactly
            // one day, which marks end of day.
            if (programModel.HourOff > 23) return new TimeInfo(new TimeSpan(1, 0, 0, 0), false);
            return new TimeInfo(new TimeSpan(
                Math.Max(Math.Min(programModel.HourOff, 23), 0),
                Math.Max(Math.Min(programModel.MinuteOff, 59), 0),
                Math.Max(Math.Min(programModel.SecondOff, 59), 0)), false);
        }

        public static void SetOnTime(this ProgramModel programModel, TimeSpan time)
        {
            // we need to convert invalid settings
            // to 23:59:59 rather that only using 23:59
            if (time.Days > 0)
            {
                // Spans of a day or more become 23:59:59, the latest time GetOnTime can return.
                programModel.HourOn = 23;
                programModel.MinuteOn = 59;
                programModel.SecondOn = 59;
                return;
            }

            // Only hours, minutes and seconds are kept; milliseconds are dropped.
            programModel.HourOn = time.Hours;
            programModel.MinuteOn = time.Minutes;
            programModel.SecondOn = time.Seconds;
        }

        public static void SetOffTime(this ProgramModel programModel, TimeSpan time)
        {
            // we need to convert invalid settings
            // to 23:59:59 for on and 24:00 for off.

            if (time.Days > 0)
            {
                // Spans of a day or more are stored as 24:00:00, which GetOffTime reads back as
                // one full day.
                programModel.HourOff = 24;
                programModel.MinuteOff = 0;
                programModel.SecondOff = 0;
                return;
            }

            programModel.HourOff = time.Hours;
            programModel.MinuteOff = time.Minutes;
            programModel.SecondOff = time.Seconds;
        }

        /// <summary>
        /// Returns the number of days that are marked as "On" within this program.
        /// </summary>
        /// <returns>The number of days marked as "On".</returns>
        /// <remarks>
        /// This does not only apply to the already adjusted WeekProgram, but also to ExceptionPrograms.
        /// </remarks>
        public static int GetOnDaysCount(this ProgramModel programModel)
        {
            // Each nonzero day flag counts once, so the result ranges from 0 to 7.
            var count = 0;

            if (programModel.MonOn != 0) count++;
            if (programModel.TueOn != 0) count++;
            if (programModel.WedOn != 0) count++;
            if (programModel.ThuOn != 0) count++;
            if (programModel.FriOn != 0) count++;
            if (programModel.SatOn != 0) count++;
            if (programModel.SunOn != 0) count++;

            return count;
        }

        /// <summary>
        /// Months are zero-based and the search starts after referenceMonth. With StartMonth 3,
        /// EndMonth 5 and referenceMonth -1, it returns 2. The result is 0–11, or -1 when nothing
        /// matches.
        /// </summary>
        public static int GetNextOnMonth(this ProgramModel programModel, int referenceMonth)
        {
            for (var i = referenceMonth + 1; i < 12; i++)
                if (i + 1 >= programModel.StartMonth && i + 1 <= programModel.EndMonth)
                    return i; // note that our months are base zero, hence the +1 for the test and the -1 for the result
            return -1; // return -1 if there is no next month
        }

        /// <summary>
        /// Returns the next enabled day.
        /// </summary>
        /// <param name="referenceDay">The reference day where the search should begin. Use -1 to continue
        /// from an earlier result.</param>
        /// <remarks>
        /// See ProgramHoliday.cpp in the original library.
        /// </remarks>
        public static int GetNextOnDay(this ProgramModel programModel, int referenceDay)
        {
            // In ProgSW/Bdd we would use the following logic: from 1..7, so
            // reference day 0 would have all days enabled. We do here 0..6, so reference
            // day 7 would have all days enabled. We implement the Bdd logic and return Monday
            // for -1 than.
            //
            // On Track DI we replaced the logic that evaluated not a bitfield but 7 individual
            // bytes. Thus we next determine if the next day is 0=MON..6=SUN according to that byte
            // and return its position. If it happens to be 7 as well then we have found nothing.
            // Overall, the results should be identical.
            //
            // Note: DI uses reference of day+1, days 1-7, 1=SUN, ..., 7=SAT

            for (var i = referenceDay + 1; i <= 6; i++)
                switch ((Days) i)
                {
                    case Days.Monday:
                        if (programModel.MonOn != 0) return i;
                        break;
                    case Days.Tuesday:
                        if (programModel.TueOn != 0) return i;
                        break;
                    case Days.Wednesday:
                        if (programModel.WedOn != 0) return i;
                        break;
                    case Days.Thursday:
                        if (programModel.ThuOn != 0) return i;
                        break;
                    case Days.Friday:
                        if (programModel.FriOn != 0) return i;
                        break;
                    case Days.Saturday:
                        if (programModel.SatOn != 0) return i;
                        break;
                    case Days.Sunday:
                        if (programModel.SunOn != 0) return i;
                        break;
                }

            // -1 is returned when referenceDay is 6 or more, or when no later day has a nonzero On
            // flag.
            return -1;
        }

        /// <summary>
        /// Returns the number of days that are marked as "Off" within this program.
        /// </summary>
        /// <returns>The number of days marked as "Off".</returns>
        /// <remarks>
        /// This does not only apply to the already adjusted WeekProgram, but also to ExceptionPrograms.
        /// </remarks>
        public static int GetOffDaysCount(this ProgramModel programModel)
        {
            // Counts the Off flags, which are independent of the On flags; the result ranges from
            // 0 to 7.
            var count = 0;

            if (programModel.MonOff != 0) count++;
            if (programModel.TueOff != 0) count++;
            if (programModel.WedOff != 0) count++;
            if (programModel.ThuOff != 0) count++;
            if (programModel.FriOff != 0) count++;
            if (programModel.SatOff != 0) count++;
            if (programModel.SunOff != 0) count++;

            return count;
        }

        /// <summary>
        /// Returns the next enabled day for "Off", meaning the <see cref="ProgramModel.OffOn" /> flag
        /// is zero.
        /// </summary>
        /// <param name="referenceDay">
        /// The reference day where the search should begin. Use -1 to continue
        /// from an earlier result.
        /// </param>
        /// <remarks>
        /// See ProgramHoliday.cpp in the original library.
        /// </remarks>
        public static int GetNextOffDay(this ProgramModel programModel, int referenceDay)
        {
            // see documentation of GetNextOnDay

            for (var i = referenceDay + 1; i <= 6; i++)
                switch ((Days) i)
                {
                    case Days.Monday:
                        if (programModel.MonOff != 0) return i;
                        break;
                    case Days.Tuesday:
                        if (programModel.TueOff != 0) return i;
                        break;
                    case Days.Wednesday:
                        if (programModel.WedOff != 0) return i;
                        break;
                    case Days.Thursday:
                        if (programModel.ThuOff != 0) return i;
                        break;
                    case Days.Friday:
                        if (programModel.FriOff != 0) return i;
                        break;
                    case Days.Saturday:
                        if (programModel.SatOff != 0) return i;
                        break;
                    case Days.Sunday:
                        if (programModel.SunOff != 0) return i;
                        break;
                }

            // -1 is returned when referenceDay is 6 or more, or when no later day has a nonzero
            // Off flag.
            return -1;
        }
    }
}
