/*
 * Builds chart ranges from programs in several ways: per calendar day over a date span, per
 * weekday, across one week in hours, per month, and as day-of-year spans. Day ranges are measured
 * from midnight in minutes or seconds, chosen by secondsUnit. On and off weekdays are scanned with
 * GetNextOnDay and GetNextOffDay. Switch times come from the program, with AstroCalculator sunrise
 * and sunset as astro values. AddDayRange spreads a range from its on day across later days to its
 * off day, and in the calendar path exception programs cut ranges out with RemoveDayRange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components.Astro;

namespace AlnoNo.Core.Components
{
	public class RangeCalculator
	{
		/// <summary>
		/// Non-astro midnight markers; EndOfDay is 24 h, i.e. 1440 minutes or 86400 seconds once
		/// converted.
		/// </summary>
		private static readonly TimeInfo StartOfDay = new TimeInfo(TimeSpan.Zero, false);
		private static readonly TimeInfo EndOfDay = new TimeInfo(new TimeSpan(1, 0, 0, 0, 0), false);

		/// <summary>
		/// Month lengths indexed by zero-based month; the leap table differs only in February.
		/// </summary>
		private static readonly int[] DaysOfMonth =
		{
			31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31
		};

		private static readonly int[] DaysOfMonthLeap =
		{
			31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31
		};
		
		private readonly AstroCalculator _astroCalculator;

		public RangeCalculator()
		{
			_astroCalculator = new AstroCalculator();
		}

		/// <summary>
		/// Returns one RangeCollection per calendar day from start to end inclusive, with index 0
		/// as the start day. A day in the holiday window gets only the holiday handling; any other
		/// day gets its astro range plus the ranges of each program that switches on that day.
		/// Ranges may spill into later indices but are cut at the last one.
		/// </summary>
		public IReadOnlyList<RangeCollection> CalculateProgramYearRangeCollections(IList<ProgramModel> programs, SettingsModel settings, int channel, bool secondsUnit, DateTime start, DateTime end)
		{
			var endDay = end.Date;
			var startDay = start.Date;

			// Maps DayOfWeek, where Sunday is 0, to a Monday-based index: Monday 1 becomes 0, and
			// Sunday 0 becomes -1 and then 6.
			var dayOfWeek = (int)startDay.DayOfWeek - 1;
			if (dayOfWeek < 0)
			{
				dayOfWeek = 6;
			}

			// Inclusive count: 1 to 3 January gives 2 + 1 = 3 entries.
			var numberOfDays = endDay.Subtract(startDay).Days + 1;
			var weekCount = 0;

			ConvertToDayUnit(EndOfDay, secondsUnit);

			var result = new List<RangeCollection>(numberOfDays);
			for (var i = 0; i < numberOfDays; i++)
			{
				result.Add(new RangeCollection());
			}

			// Date windows are computed once for the start day's year; Week programs get none, so
			// they apply on every matching weekday.
			var programStartEndDatesDictionary = PreCalculateStartEndDates(programs, startDay.Year);

			var isHolidayMode = settings.HolidayMode != 0;
			while (startDay <= endDay)
			{
				// Holiday dates are inclusive. SteadyOn fills the whole day and Astro adds
				// nothing; in both cases no astro range or program range is set for that day.
				if (isHolidayMode && startDay >= settings.HolidayFrom && startDay <= settings.HolidayTo)
				{
					switch (settings.HolidayProgram)
					{
						case HolidayProgramType.SteadyOn:
						{
							AddDayRange(result, weekCount, weekCount, StartOfDay, EndOfDay, secondsUnit, false, true);
							break;
						}

						case HolidayProgramType.Astro:
						{
							break;
						}
					}
				}
				else
				{
					// Sunset serves as the astro on time and sunrise as the astro off time; the
					// day's astro range runs from sunrise to sunset.
					var astroResult = _astroCalculator.GetAstro(startDay, settings, channel);

					var tsOn = TimeSpan.FromHours(astroResult.Sunset);
					var tsOff = TimeSpan.FromHours(astroResult.Sunrise);

					AddAstroRange(result, weekCount, tsOff, tsOn, secondsUnit);

					foreach (var program in programs)
					{
						DateTime? endDate = null;
						// A program with a date window is skipped outside it, and its end date is
						// kept to clip ranges that spill past it.
						if (programStartEndDatesDictionary.TryGetValue(program, out var startEndDates))
						{
							if (startDay < startEndDates.Item1 || startDay > startEndDates.Item2)
							{
								continue;
							}

							endDate = startEndDates.Item2;
						}

						var isExceptionProgram = program.ProgramType == ProgramType.Exception;
						var isCalendarProgram = program.ProgramType == ProgramType.Calendar;
						var isAbsenceProgOnException = isExceptionProgram && program.ExceptionType == ExceptionType.ProgOn;
						var isAbsenceProgOffException = isExceptionProgram && program.ExceptionType == ExceptionType.ProgOff;
						var isIndividualException = isExceptionProgram && program.ExceptionType == ExceptionType.Individual;
						var isFirstDayOfRange = startEndDates != null && startEndDates.Item1 == startDay;
						var isLastDayOfRange = startEndDates != null && startEndDates.Item2 == startDay;
						// GetNextOnDay returns the first on day at or after this one, so equality
						// means the program switches on today.
						var isValidOnDay = GetNextOnDay(program, dayOfWeek) == dayOfWeek;

						if (isIndividualException || isValidOnDay)
						{
							var timeOn = program.GetOnTime(tsOn);
							var timeOff = program.GetOffTime(tsOff);
							// When the on time is not before the off time, e.g. on at 20:00 and
							// off at 06:00, the switch-off falls on a later day, so the search
							// starts tomorrow.
							var dayOffset = timeOn < timeOff ? 0 : 1;

							var offDay = GetNextOffDay(program, dayOfWeek + dayOffset);
							var lastWeekday = -1;

							// No off day remains this week, which includes Sunday with an offset
							// of 1, so the search restarts at Monday of the next week.
							if (offDay < 0)
							{
								offDay = GetNextOffDay(program, 0);
								if (offDay < 0)
								{
									/// NOTE:
									/// There are only OnDays and no OffDays
									continue;
								}

								// Example: on Saturday (5) at index 10, with Tuesday (1) as the
								// only off day, gives 10 + 7 + (1 - 5) = 13, three days later.
								lastWeekday = weekCount + 7 + (offDay - dayOfWeek);

								if (endDate != null)
								{
									// Days past the window's end are removed: if lastWeekday lands
									// two days after endDate, it moves back two.
									var diff = (startDay.AddDays(lastWeekday - weekCount) - endDate.Value).Days;
									if (diff > 0)
									{
										lastWeekday -= diff;
									}
								}
							}
							else
							{
								var weekdays = offDay - dayOfWeek;

								var tmpDateTime = startDay.AddDays(weekdays);
								// An off day beyond the last shown day is pulled back to that day,
								// and the range then ends at midnight instead of at the program's
								// off time.
								while (tmpDateTime > endDay)
								{
									weekdays--;
									tmpDateTime = tmpDateTime.AddDays(-1);
									timeOff = EndOfDay;
								}

								lastWeekday = weekCount + weekdays;

								if (endDate != null)
								{
									var diff = (startDay.AddDays(weekdays) - endDate.Value).Days;
									if (diff > 0)
									{
										lastWeekday -= diff;
									}
								}
							}

							// RemoveDayRange only cuts ranges already added, so an exception
							// affects programs earlier in the list, never later ones, and never
							// other exception ranges.
							if (isExceptionProgram)
							{
								// ProgOff clears regular ranges from today through lastWeekday.
								// Its own on and off times apply only on the first and last day of
								// its window; other days are cleared in full.
								if (isAbsenceProgOffException)
								{
									RemoveDayRange(result, weekCount, lastWeekday, isFirstDayOfRange ? timeOn : StartOfDay, isLastDayOfRange ? timeOff : EndOfDay, secondsUnit, false, isExceptionProgram);
									continue;
								}

								if (isIndividualException)
								{
									// Individual clears all of today's regular ranges, then adds
									// its own range only if today is an on day.
									RemoveDayRange(result, weekCount, weekCount, StartOfDay, EndOfDay, secondsUnit, false, isExceptionProgram);
									if (isValidOnDay == false)
									{
										continue;
									}
								}
								
								// ProgOn runs from midnight to midnight, except on the first and
								// last day of its window, where its own times apply.
								if (isAbsenceProgOnException)
								{
									if (isFirstDayOfRange == false)
									{
										timeOn = StartOfDay;
									}

									if (isLastDayOfRange == false)
									{
										timeOff = EndOfDay;
									}
								}
							}
							else if (isCalendarProgram)
							{
								// A non-astro off time of zero is read as the end of the day.
								if (timeOff.IsZero)
								{
									timeOff = EndOfDay;
								}

								// With both times astro, two extra pieces are added: midnight to
								// the off time on the first day, and the on time to midnight on
								// the last day.
								if (timeOn.IsAstro && timeOff.IsAstro)
								{
									AddDayRange(result, weekCount, weekCount, StartOfDay, timeOff, secondsUnit, false, isExceptionProgram);
									AddDayRange(result, lastWeekday, lastWeekday, timeOn, EndOfDay, secondsUnit, false, isExceptionProgram);
								}
							}

							// The main range runs from timeOn at index weekCount to timeOff at
							// lastWeekday, and is a single piece when both are the same index.
							AddDayRange(result, weekCount, lastWeekday, timeOn, timeOff, secondsUnit, false, isExceptionProgram);
						}
					}
				}

				// Advances the weekday index, wrapping Sunday to Monday; weekCount is the current
				// day's index in the result.
				dayOfWeek++;
				if (dayOfWeek > 6)
				{
					dayOfWeek = 0;
				}

				weekCount++;
				startDay = startDay.AddDays(1);
			}

			return result;
		}

		/// <summary>
		/// Returns the program's span as day-of-year ranges, one per month, using zero-based months
		/// and offsets counted from 1 January. It returns null when either month index is 12 or
		/// more, and an empty collection when the start month follows the end month.
		/// </summary>
		public RangeCollection CalculateProgramYearRange(ProgramModel program, SettingsModel settings, int channel, bool isLeapYear)
		{
			var daysOfMonth = isLeapYear ? DaysOfMonthLeap : DaysOfMonth;
			var offset = 0;

			if (program.StartMonth >= daysOfMonth.Length || program.EndMonth >= daysOfMonth.Length)
			{
				return null;
			}

			var rangeCollection = new RangeCollection();

			for (var i = 0; i < program.StartMonth; i++)
			{
				offset += daysOfMonth[i];
			}

			// Example, non-leap: months 1 to 2, day 10 to day 5, gives offset 31, then Range(41,
			// 59) for February and Range(59, 64) for March.
			for (var i = program.StartMonth; i <= program.EndMonth; i++)
			{
				var isStartMonth = i == program.StartMonth;
				var isEndMonth = i == program.EndMonth;

				var daysInMonth = daysOfMonth[i];
				var startDay = 0;
				var endDay = daysInMonth;

				if (isStartMonth)
				{
					// A start day beyond the month's length drops that month, so the span begins
					// with the next month.
					if (program.StartDay > daysInMonth)
					{
						offset += daysInMonth;
						continue;
					}

					startDay = program.StartDay;
				}

				// An end day beyond the month's length keeps the whole month.
				if (isEndMonth && program.EndDay <= daysInMonth)
				{
					endDay = program.EndDay;
				}

				rangeCollection.Add(new Range(startDay + offset, endDay + offset, program.ProgramType == ProgramType.Exception, null));
				offset += daysInMonth;
			}

			return rangeCollection;
		}

		/// <summary>
		/// Returns seven collections, Monday to Sunday, for a program repeating weekly. Astro times
		/// come from the dates of the week StartOfWeek gives for today, and the off time is
		/// recomputed from the off day's date. Ranges wrap, so one passing Sunday continues in
		/// Monday's collection.
		/// </summary>
		public IReadOnlyList<RangeCollection> CalculateProgramDayRangeCollections(ProgramModel program, SettingsModel settings, int channel, bool secondsUnit)
		{
			ConvertToDayUnit(EndOfDay, secondsUnit);

			var result = new List<RangeCollection>
			{
				new RangeCollection(), // Monday
				new RangeCollection(), // Tuesday
				new RangeCollection(), // Wednesday
				new RangeCollection(), // Thurday
				new RangeCollection(), // Friday
				new RangeCollection(), // Saturday
				new RangeCollection() // Sunday
			};

			var isException = program.ProgramType == ProgramType.Exception;
			var startOfWeek = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
			for (var weekDay = 0; weekDay <= 6; weekDay++)
			{
				var isValidOnDay = GetNextOnDay(program, weekDay) == weekDay;
				if (isValidOnDay)
				{
					var astroResult = _astroCalculator.GetAstro(startOfWeek.AddDays(weekDay), settings, channel);
					var timeOn = program.GetOnTime(TimeSpan.FromHours(astroResult.Sunset));
					var timeOff = program.GetOffTime(TimeSpan.FromHours(astroResult.Sunrise));
					var dayOffset = timeOn < timeOff ? 0 : 1;
					var offDay = GetNextOffDay(program, weekDay + dayOffset);

					if (offDay < 0)
					{
						// Example: on Saturday (5), with Monday (0) as the only off day, spans
						// indices 5 to 7, and index 7 maps to Monday.
						offDay = GetNextOffDay(program, 0);
						if (offDay < 0)
						{
							/// NOTE:
							/// There are only OnDays and no OffDays, ignore for this weekday
							continue;
						}

						astroResult = _astroCalculator.GetAstro(startOfWeek.AddDays(offDay), settings, channel);
						timeOff = program.GetOffTime(TimeSpan.FromHours(astroResult.Sunrise));
						AddDayRange(result, weekDay, 7 + offDay, timeOn, timeOff, secondsUnit, true, isException);
					}
					else
					{
						astroResult = _astroCalculator.GetAstro(startOfWeek.AddDays(offDay), settings, channel);
						timeOff = program.GetOffTime(TimeSpan.FromHours(astroResult.Sunrise));
						AddDayRange(result, weekDay, offDay, timeOn, timeOff, secondsUnit, true, isException);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds one range per index: timeOn to midnight on the first, whole days between, and
		/// midnight to timeOff on the last, or timeOn to timeOff when day equals offDay. Indices
		/// past the list stop the loop unless wrap is set; then they map back through the modulo.
		/// </summary>
		private void AddDayRange(List<RangeCollection> range, int day, int offDay, TimeInfo timeOn, TimeInfo timeOff, bool secondsUnit, bool wrap, bool isException)
		{
			for (var i = day; i <= offDay; i++)
			{
				if (i >= range.Count && !wrap)
				{
					break;
				}

				var ts1 = i == day ? timeOn : StartOfDay;
				var ts2 = i == offDay ? timeOff : EndOfDay;

				range[i % range.Count].Add(new Range(ConvertToDayUnit(ts1, secondsUnit), ConvertToDayUnit(ts2, secondsUnit), isException, 10d));
			}
		}

		/// <summary>
		/// Cuts the span from timeOn on day to timeOff on offDay out of the non-exception ranges,
		/// keeping the parts before and after. Example: 360..1200 minus 600..900 leaves 360..600
		/// and 900..1200.
		/// </summary>
		private void RemoveDayRange(List<RangeCollection> range, int day, int offDay, TimeInfo timeOn, TimeInfo timeOff, bool secondsUnit, bool wrap, bool isException)
		{
			// No overlap handling for off-range
			if (timeOn > timeOff)
			{
				// When the on time is after the off time and exactly one of them is astro, nothing
				// is removed.
				if (timeOn.IsAstro || timeOff.IsAstro)
				{
					if (timeOn.IsAstro != timeOff.IsAstro)
					{
						return;
					}
				}
			}

			for (var i = day; i <= offDay; i++)
			{
				if (i >= range.Count && !wrap)
				{
					break;
				}

				var start = ConvertToDayUnit(i == day ? timeOn : StartOfDay, secondsUnit);
				var end = ConvertToDayUnit(i == offDay ? timeOff : EndOfDay, secondsUnit);

				var iList = range[i % range.Count];
				// Matches are copied with ToList because the set changes inside the loop.
				foreach (var r in iList.Where(x => !x.IsException && x.End > start && x.Start < end).ToList())
				{
					iList.Remove(r);

					if (r.Start < start)
					{
						iList.Add(new Range(r.Start, start));
					}

					if (r.End > end)
					{
						iList.Add(new Range(end, r.End));
					}
				}
			}
		}

		private void AddAstroRange(List<RangeCollection> range, int day, TimeSpan t1, TimeSpan t2, bool secondsUnit)
		{
			range[day].Astro = new Range(ConvertToDayUnit(t1, secondsUnit), ConvertToDayUnit(t2, secondsUnit));
		}

		/// <summary>
		/// Returns on periods across one Monday-to-Sunday week in hours, 0 to 168, with each
		/// boundary rounded up to a 4-hour cell. The loop walks each on day in order, taking astro
		/// times from that day's date.
		/// </summary>
		public RangeCollection CalculateProgramWeekRangeCollection(ProgramModel program, SettingsModel settings, int channel)
		{
			double gridUnits = 4;

			var rangeCollection = new RangeCollection();

			var startOfWeek = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
			var isException = program.ProgramType == ProgramType.Exception;

			var start = GetNextOnDay(program, 0);
			var end = start;
			while (start >= 0)
			{
				var astroResult = _astroCalculator.GetAstro(startOfWeek.AddDays(start), settings, channel);
				var timeOn = program.GetOnTime(TimeSpan.FromHours(astroResult.Sunset));
				var timeOff = program.GetOffTime(TimeSpan.FromHours(astroResult.Sunrise));
				var dayOffset = timeOn < timeOff ? 0 : 1;
				var nextDayOff = GetNextOffDay(program, start + dayOffset);

				// No off day follows this week. With no off days at all, the range stays on the on
				// day; otherwise it is split into the on time through the end of Sunday (6 * 24 +
				// 24 = 168) and Monday through the earlier of the first on day and the first off
				// day.
				if (nextDayOff < 0)
				{
					nextDayOff = GetNextOffDay(program, 0);
					if (nextDayOff < 0)
					{
						rangeCollection.Add(new Range(ConvertToWeekUnit(start, timeOn), ConvertToWeekUnit(start, timeOff), isException, gridUnits));
					}
					else
					{
						rangeCollection.Add(new Range(ConvertToWeekUnit(start, timeOn), ConvertToWeekUnit(6, EndOfDay), isException, gridUnits));
						rangeCollection.Add(new Range(ConvertToWeekUnit(0, StartOfDay), ConvertToWeekUnit(Math.Min(end, nextDayOff), timeOff), isException, gridUnits));
					}
				}
				else
				{
					rangeCollection.Add(new Range(ConvertToWeekUnit(start, timeOn), ConvertToWeekUnit(nextDayOff, timeOff), isException, gridUnits));
				}

				start = GetNextOnDay(program, start + 1);
			}

			return rangeCollection;
		}

		/// <summary>
		/// Adds a unit-wide range [a, a + 1) per on month, stopping when GetNextOnMonth returns -1
		/// or less.
		/// </summary>
		public RangeCollection CalculateProgramMonthRangeCollection(ProgramModel program)
		{
			var rangeCollection = new RangeCollection();

			for (var a = program.GetNextOnMonth(-1); a > -1; a = program.GetNextOnMonth(a))
			{
				rangeCollection.Add(new Range(a, a + 1));
			}

			return rangeCollection;
		}

		/// <summary>
		/// Example: day 2 at 13:30 gives ceil(13.5 / 4) * 4 = 16, then 2 * 24 + 16 = 64.
		/// </summary>
		private static double ConvertToWeekUnit(int day, TimeSpan time)
		{
			const int scalingFactor = 4;
			var timeScale = Math.Ceiling(time.TotalHours / scalingFactor) * scalingFactor;
			return day * 24 + timeScale;
		}

		private static double ConvertToDayUnit(TimeSpan time, bool secondsUnit)
		{
			return secondsUnit ? time.TotalSeconds : time.TotalMinutes;
		}

		/// <summary>
		/// Returns the first weekday index, 0 for Monday to 6 for Sunday, at or after currentDay
		/// with its on flag set, or -1 if there is none. A negative currentDay acts as 0, and 7 or
		/// more always gives -1. GetNextOffDay does the same with the off flags.
		/// </summary>
		private static int GetNextOnDay(ProgramModel program, int currentDay)
		{
			if (currentDay <= 0 && program.MonOn != 0)
			{
				return 0;
			}

			if (currentDay <= 1 && program.TueOn != 0)
			{
				return 1;
			}

			if (currentDay <= 2 && program.WedOn != 0)
			{
				return 2;
			}

			if (currentDay <= 3 && program.ThuOn != 0)
			{
				return 3;
			}

			if (currentDay <= 4 && program.FriOn != 0)
			{
				return 4;
			}

			if (currentDay <= 5 && program.SatOn != 0)
			{
				return 5;
			}

			if (currentDay <= 6 && program.SunOn != 0)
			{
				return 6;
			}

			return -1;
		}

		private static int GetNextOffDay(ProgramModel program, int currentDay)
		{
			if (currentDay <= 0 && program.MonOff != 0)
			{
				return 0;
			}

			if (currentDay <= 1 && program.TueOff != 0)
			{
				return 1;
			}

			if (currentDay <= 2 && program.WedOff != 0)
			{
				return 2;
			}

			if (currentDay <= 3 && program.ThuOff != 0)
			{
				return 3;
			}

			if (currentDay <= 4 && program.FriOff != 0)
			{
				return 4;
			}

			if (currentDay <= 5 && program.SatOff != 0)
			{
				return 5;
			}

			if (currentDay <= 6 && program.SunOff != 0)
			{
				return 6;
			}

			return -1;
		}

		/// <summary>
		/// Maps each non-Week program to its start and end dates. Programs with a period or
		/// floating holiday take dates in the given year; others pass 0. A program listed twice
		/// makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<ProgramModel, Tuple<DateTime, DateTime>> PreCalculateStartEndDates(IEnumerable<ProgramModel> programs, int year)
		{
			var dictionary = new Dictionary<ProgramModel, Tuple<DateTime, DateTime>>();

			foreach (var program in programs.Where(p => p.ProgramType != ProgramType.Week))
			{
				var isFloatingHoliday = program.FloatingHoliday != 0;
				var isSeason = program.Period != 0 || isFloatingHoliday;

				var floatingDelta = TimeSpan.Zero;

				var start = program.GetStartDate(isSeason ? year : 0);
				// For a floating holiday outside its start year, the start moves to the same
				// positive day offset from that year's Easter. The end shifts by the same delta,
				// so the window keeps its length.
				if (isFloatingHoliday && start.Year != program.StartYear)
				{
					var startDelta = EasterDate.CalculateDayOffset(program.GetStartDate(0));
					if (startDelta > 0)
					{
						var orgStart = start;
						start = EasterDate.CalculateEaster(start.Year).AddDays(startDelta);
						floatingDelta = orgStart.Subtract(start);
					}
				}

				var end = program.GetEndDate(isSeason ? year : 0);
				if (isFloatingHoliday && floatingDelta != TimeSpan.Zero)
				{
					end = end.Subtract(floatingDelta);
				}

				dictionary.Add(program, new Tuple<DateTime, DateTime>(start, end));
			}

			return dictionary;
		}
	}
}
