/*
 * Drives the program editor through the console host and checks what each project's ARP file
 * holds. It covers creating projects, listing a channel's programs, adding, editing, refusing,
 * moving, deleting, copying and pasting programs, and the graphs. Seed skips the UI by writing
 * programs straight into the open project's stored file and reopening it, and Saved reads a
 * project's programs back from the database by name. Each test starts its own AppHost on an empty
 * HOME, so no project carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Droid;
using MikePhil.Charting.Charts;
using Xunit;

namespace AlnoNo.Tests.App
{
    /// <summary>
    /// Shares the Clocks collection with the device tests, so the two classes never run in parallel
    /// over HOME and the app's static object provider.
    /// </summary>
    [Collection("Clocks")]
    public class ProgramJobTests
    {
        // Clock types as the new-project chooser lists them: 1 channel with calendar, exception and astro programs; 2 channels, none of them, with seconds.
        private const int DY11BLE = 7;
        private const int D22 = 9;

        /// <summary>
        /// Gives each input in turn and returns only the screen after the last one.
        /// </summary>
        private static string Run(AppHost app, params string[] inputs) => inputs.Aggregate(string.Empty, (_, input) => app.Do(input));

        /// <summary>
        /// Creates a project from the chooser row for the clock type and returns the screen of the
        /// newly opened project.
        /// </summary>
        private static string New(AppHost app, int clockType, string name) =>
            Run(app, "tap fabNewElement", $"item {clockType}", $"type project_entername_input {name}", "menu Accept");

        /// <summary>
        /// A program switching on and off on Mondays only, at the given hours.
        /// </summary>
        private static ProgramModel Week(int hourOn, int hourOff, int astroOn = 0) =>
            new ProgramModel { Agreed = 1, MonOn = 1, MonOff = 1, HourOn = hourOn, HourOff = hourOff, AstroOn = astroOn };

        /// <summary>Leaves the open project, puts programs into its channel's file and opens it again.</summary>
        private static string Seed(AppHost app, int channel, params ProgramModel[] programs)
        {
            // Leaves the project so its file is rewritten with the editor closed; item 1 then
            // reopens the first project in the list, which the tests expect to be the one just
            // left.
            app.Do("back");
            var manager = Droid.App.ObjectProvider.ProjectManager.Value;
            // The view model still holds the project that was just left.
            var project = Droid.App.ObjectProvider.ProjectViewModel.Value.Project;
            var arp = manager.Load(project);
            // Adds empty channels until the index exists, so an empty list and channel 1 gain two
            // channels.
            while (arp.File.Channels.Channels.Count <= channel)
            {
                arp.File.Channels.Channels.Add(new ChannelModel());
            }

            // Groups the programs by ProgramType so each type lands in one ProgramsModel, appended
            // after any already in the channel.
            arp.File.Channels.Channels[channel].Programs.AddRange(programs.GroupBy(p => p.ProgramType).Select(g => new ProgramsModel { Type = g.Key, Programs = g.ToList() }));
            manager.Save(project, arp);
            return app.Do("item 1");
        }

        private static IEnumerable<ProgramModel> Saved(string name, int channel, ProgramType type)
        {
            var project = Droid.App.ObjectProvider.DatabaseEngine.Value.Projects.GetAll().Single(p => p.Name == name);
            var channels = Droid.App.ObjectProvider.ProjectManager.Value.Load(project).File.Channels.Channels;
            // Skip and Take give an empty result rather than throwing when the channel does not
            // exist, and the programs of every group of the type are flattened.
            return channels.Skip(channel).Take(1).SelectMany(c => c.Programs).Where(p => p.Type == type).SelectMany(p => p.Programs);
        }

        [Fact]
        public void OpenedProjectListsEachChannelsProgramsUnderHeadersWithCountsAndLimits()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            var full = New(app, DY11BLE, "Full");
            // The one-channel type shows all three program kinds, each limited to 28.
            Assert.Contains("\"Week programs (0 of 28)\"", full);
            Assert.Contains("\"Calendar programs (0 of 28)\"", full);
            Assert.Contains("\"Exception programs (0 of 28)\"", full);
            app.Do("back");

            New(app, D22, "Plain");
            // Seeds the second channel only, so the first tab shows no programs and the seeded one
            // appears after switching tabs.
            var channel1 = Seed(app, 1, Week(6, 22));
            Assert.Contains("[tabLayoutTab2TextView] \"Channel 2\"", channel1);
            Assert.Contains("\"Week programs (0 of 28)\"", channel1);
            Assert.DoesNotContain("Calendar programs", channel1);
            var channel2 = app.Do("tap Channel 2");
            Assert.Contains("\"Week programs (1 of 28)\"", channel2);
            Assert.Contains("[item_project_channel_week_program_switch_on_hour_min] \"06:00\"", channel2);
            Assert.DoesNotContain("Exception programs", channel2);
        }

        [Fact]
        public void NewWeekCalendarAndExceptionProgramsAndAnEditAreSavedToTheArpFile()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, DY11BLE, "Full");
            // Row 2 in the editor holds the switch-off time; the astro switch-on is shown as Astro
            // instead of a time.
            Run(app, "tap project_channel_program_list_fab", "tap New week program", "tap monday", "tap astro", "item 2 time", "value timepicker_dialog_hours 23", "tap OK");
            Assert.Contains("[time] \"Astro\"", app.Do("screen"));
            app.Do("menu Accept");
            Run(app, "tap project_channel_program_list_fab", "tap New calendar program", "tap date", "date date_picker 2027-03-01", "tap OK",
                "item 4 date", "date date_picker 2027-04-01", "tap OK", "tap Yearly", "tap monday", "item 6 monday", "tap time", "value timepicker_dialog_hours 6", "tap OK", "menu Accept");
            Run(app, "tap project_channel_program_list_fab", "tap New exception program", "tap project_program_section_ex_type_prog_on",
                "tap time", "value timepicker_dialog_hours 6", "tap OK", "item 7 time", "value timepicker_dialog_hours 7", "tap OK", "menu Accept");
            // Row 4 of the list is expected to be the calendar program.
            Assert.Contains("== MainActivity: Edit calendar program", app.Do("item 4"));
            var list = Run(app, "tap Movable (Easter-based)", "menu Accept");
            Assert.Contains("\"Exception programs (1 of 28)\"", list);

            var week = Saved("Full", 0, ProgramType.Week).Single();
            Assert.Equal((1, 1, 1, 23), (week.MonOn, week.MonOff, week.AstroOn, week.HourOff));
            var calendar = Saved("Full", 0, ProgramType.Calendar).Single();
            // The edit to Movable is expected to set FloatingHoliday while the yearly period and 1
            // March to 1 April dates stay.
            Assert.Equal((1, 1, 3, 1, 4, 1, 6), (calendar.Period, calendar.FloatingHoliday, calendar.StartMonth, calendar.StartDay, calendar.EndMonth, calendar.EndDay, calendar.HourOn));
            var exception = Saved("Full", 0, ProgramType.Exception).Single();
            Assert.Equal((ExceptionType.ProgOn, 6, 7), (exception.ExceptionType, exception.HourOn, exception.HourOff));

            app.Do("back");
            New(app, D22, "Plain");
            Run(app, "tap project_channel_program_list_fab", "tap monday", "item 2 monday", "tap time", "value timepicker_dialog_hours 6", "value timepicker_dialog_seconds 30", "tap OK");
            // Only the seconds-capable type offers the seconds picker, and the list shows them
            // after the minutes.
            Assert.Contains("[item_project_channel_week_program_switch_on_second] \":30\"", app.Do("menu Accept"));
            var plain = Saved("Plain", 0, ProgramType.Week).Single();
            Assert.Equal((6, 30), (plain.HourOn, plain.SecondOn));
        }

        [Fact]
        public void RefusedProgramsShowTheValidatorsMessageAndAreNotSaved()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, DY11BLE, "Full");
            Run(app, "tap project_channel_program_list_fab", "tap New week program");
            Assert.Contains("toast: Select at least one switch-on day.", app.Do("menu Accept"));
            // Monday is ticked for both switching on and off with unchanged times, so on and off
            // fall together.
            Assert.Contains("toast: The switch-on and switch-off times are the same.", Run(app, "tap monday", "item 2 monday", "menu Accept"));
            app.Do("back");
            // The end date 1 February lies before the start date 1 March.
            Run(app, "tap project_channel_program_list_fab", "tap New calendar program", "tap date", "date date_picker 2027-03-01", "tap OK", "item 4 date", "date date_picker 2027-02-01", "tap OK",
                "tap monday", "item 6 monday", "tap time", "value timepicker_dialog_hours 6", "tap OK");
            Assert.Contains("toast: The start date is after the end date.", app.Do("menu Accept"));

            var list = app.Do("back");
            Assert.Contains("\"Week programs (0 of 28)\"", list);
            Assert.Contains("\"Calendar programs (0 of 28)\"", list);
            // Neither refused program may reach the file.
            Assert.Empty(Saved("Full", 0, ProgramType.Week).Concat(Saved("Full", 0, ProgramType.Calendar)));
        }

        [Fact]
        public void FullChannelRefusesANewProgram()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D22, "Plain");
            // Twenty-eight week programs fill the channel to its limit; the modulo keeps hours
            // within 0 to 23.
            Seed(app, 0, Enumerable.Range(0, 28).Select(i => Week(i % 24, 23)).ToArray());

            var screen = app.Do("tap project_channel_program_list_fab");
            Assert.Contains("toast: No more programs can be added.", screen);
            // The refusal must leave the app on the project screen, not open an editor.
            Assert.Contains("== MainActivity: Plain", screen);
        }

        [Fact]
        public void ProgramsAreMovedAndDeletedOneAtATimeAndByMultiSelect()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D22, "Plain");
            Seed(app, 0, Week(6, 22), Week(7, 22), Week(8, 22), Week(9, 22));

            Assert.Contains("action mode Plain", Run(app, "item 4 item_project_channel_week_program_actions_frame", "popup Move up/down"));
            // Row 1 is the header, so rows 2 to 5 hold hours 6 to 9; dragging row 4 to row 2 moves
            // hour 8 to the front, giving 8, 6, 7, 9.
            Run(app, "drag 4 2", "back");
            Assert.Equal(new[] { 8, 6, 7, 9 }, Saved("Plain", 0, ProgramType.Week).Select(p => p.HourOn));

            Assert.Contains("\"Delete this program?\"", Run(app, "item 2 item_project_channel_week_program_actions_frame", "popup Delete"));
            Assert.Contains("\"Week programs (3 of 28)\"", app.Do("tap Yes"));
            // After deleting hour 8, rows 2 and 4 hold hours 6 and 9, so deleting both leaves only
            // hour 7.
            Assert.Contains("action mode 2 selected", Run(app, "item 2 item_project_channel_week_program_actions_frame", "popup Select", "item 4"));
            Assert.Contains("\"Delete 2 programs?\"", app.Do("action Delete"));
            Assert.Contains("\"Week programs (1 of 28)\"", app.Do("tap Delete"));
            Assert.Equal(new[] { 7 }, Saved("Plain", 0, ProgramType.Week).Select(p => p.HourOn));
        }

        [Fact]
        public void CopiedProgramsArePastedIntoAnotherProjectClockTypeAndChannelWithoutWhatTheTargetCannotHold()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D22, "Plain");
            app.Do("back");
            New(app, DY11BLE, "Full");
            var calendar = new ProgramModel { Agreed = 1, ProgramType = ProgramType.Calendar, MonOn = 1, MonOff = 1, HourOn = 6, StartDay = 1, StartMonth = 1, StartYear = 2027, EndDay = 2, EndMonth = 1, EndYear = 2027 };
            Seed(app, 0, Week(6, 22), Week(0, 22, astroOn: 1), calendar);
            // Rows 2 and 3 are the two week programs and row 5 the calendar program, past the
            // calendar header at row 4.
            Assert.Contains("toast: 3 programs copied.", Run(app, "item 2 item_project_channel_week_program_actions_frame", "popup Select", "item 3", "item 5", "action Copy"));

            Run(app, "back", "item 2", "tap Channel 2");
            Assert.Contains("\"Paste the copied programs into this channel?\"", app.Do("menu Paste programs"));
            // The D22 target has no astro or calendar programs, so only the plain week program of
            // the three is pasted.
            Assert.Contains("toast: 1 of 3 programs pasted.", Run(app, "tap question_dialog_askagain", "tap Yes"));
            Assert.Contains("toast: Program copied.", Run(app, "item 2 item_project_channel_week_program_actions_frame", "popup Copy"));
            // The second paste shows no question, since the ask-again box was changed before the
            // first.
            Assert.Contains("toast: Programs pasted.", Run(app, "tap Channel 1", "menu Paste programs"));

            Assert.Equal(new[] { 6 }, Saved("Plain", 0, ProgramType.Week).Select(p => p.HourOn));
            Assert.Equal(new[] { 6 }, Saved("Plain", 1, ProgramType.Week).Select(p => p.HourOn));
        }

        [Fact]
        public void GraphsShowTheChannelsYearWithItsTotalsAndTheProgramsWeek()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, DY11BLE, "Full");
            Seed(app, 0, Week(6, 22));

            var year = DateTime.Now.Year;
            // Counts the Mondays of the current year, so the expected totals follow the year the
            // test runs in.
            var mondays = Enumerable.Range(0, DateTime.IsLeapYear(year) ? 366 : 365).Count(d => new DateTime(year, 1, 1).AddDays(d).DayOfWeek == DayOfWeek.Monday);
            var graph = app.Do("tap Graph");
            // On from 06:00 to 22:00 gives 16 hours each Monday, so 52 Mondays show 832h 00m and
            // 52 cycles.
            Assert.Contains($"[onDurationValueView] \"{mondays * 16}h 00m\"", graph);
            Assert.Contains($"[switchingCyclesValueView] \"{mondays}\"", graph);

            Run(app, "tap Programs", "item 2", "tap Graph");
            var days = app.Host.Activity.FindViewById<HorizontalBarChart>(Resource.Id.graph_view).Data.DataSets;
            Assert.Equal(7, days.Count);
            // The day's bar splits 1440 minutes into 360 before switching on, 960 on and 120 after
            // switching off.
            Assert.Equal(new[] { 360f, 960f, 120f }, days[1].Entries.Single().YVals);
        }
    }
}
