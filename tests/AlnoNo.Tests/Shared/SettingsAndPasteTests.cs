/*
 * Checks the services that fill in settings, the settings entries, and copying programs between
 * projects. A city from CityAndCountryService supplies location, time zone, summer time and early
 * astro times. SettingsBuilder entries are reset and written back to a loaded project's settings.
 * Two ProjectViewModel instances share ProgramsClipboardService: programs copied from a DY22
 * project are pasted into a D21 project.
 */
using System;
using System.Linq;
using AlnoNo.Components.Settings;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using AlnoNo.ViewModels.Projects;
using Xunit;

namespace AlnoNo.Tests.Shared
{
    public class SettingsAndPasteTests
    {
        [Fact]
        public void CityGivesLocationTimeZoneSummerTimeAndAstroTimes()
        {
            using var provider = new TestObjectProvider();
            var berlin = provider.CityAndCountryService.Value.GetCountries().SelectMany(c => c.Cities.CityList).Single(c => c.Name == "Berlin");

            // SummerTimeType None is replaced by the city's European rule.
            var settings = provider.SettingsService.Value.UpdateSettings(new SettingsModel { ClockType = ClockType.D22Astro, SummerTimeType = SummerTimeType.None }, berlin);

            // The settings are expected to carry the current year's summer time dates, so the
            // expected values are computed the same way.
            var dst = new DaylightSavingTimeProvider().ForEurope(DateTime.Now.Year);
            Assert.Equal(("Berlin", 52, 13, 1), (settings.LocationName, settings.Width, settings.Length, settings.TimezoneHour));
            Assert.Equal(SummerTimeType.Europe, settings.SummerTimeType);
            Assert.Equal((dst.From.Date, dst.To.Date), (settings.SummerTimeFrom, settings.SummerTimeTo));
            Assert.Equal((6, 4), (settings.SunriseEarlyMonth, settings.SunriseEarlyHour));
            Assert.Equal((12, 15), (settings.SunsetEarlyMonth, settings.SunsetEarlyHour));
        }

        [Fact]
        public void ASettingAppliedOrSetAfterAResetKeepsItsValue()
        {
            using var provider = new TestObjectProvider();
            var settings = provider.ProjectManager.Value.Load(provider.ProjectManager.Value.Create("Porch", ClockType.D22Astro)).File.Settings;
            (settings.ExpertModeActive, settings.LengthMinute) = (1, 15);
            // Expert mode and LengthMinute are set on the loaded settings before the entries are
            // built from them.
            var entries = provider.SettingsBuilder.Value.Build(ClockType.D22Astro, settings);
            var expertMode = entries.FirstOrDefaultSetting<SettingEntry<bool>>(SettingId.ExpertMode);

            // After Reset, applying the expert mode entry writes 1 back, and LengthMinute keeps
            // 15.
            entries.Reset();
            expertMode.Apply();
            Assert.Equal((1, 15), (settings.ExpertModeActive, settings.LengthMinute));

            // After Reset, setting the entry's Value writes 0 to the settings at once.
            entries.Reset();
            expertMode.Value = false;
            Assert.Equal((0, false), (settings.ExpertModeActive, expertMode.Value));
        }

        [Fact]
        public void PastedProgramsTheTargetClockCannotHoldAreSkipped()
        {
            using var provider = new TestObjectProvider();
            // Builds a view model on the provider's services, creates a project with the given
            // clock and loads it into the view model.
            ProjectViewModel Open(string name, ClockType clockType)
            {
                var viewModel = new ProjectViewModel(provider.NavigationService.Value, provider.CityAndCountryService.Value, provider.ProgramsClipboardService.Value,
                    provider.SettingsService.Value, provider.I18N.Value, provider.ViewService.Value, provider.LogManager.Value, provider.SettingsBuilder.Value,
                    provider.ProjectManager.Value, provider.ProgramValidator.Value, true);
                var project = provider.ProjectManager.Value.Create(name, clockType);
                viewModel.Update(project, provider.ProjectManager.Value.Load(project));
                return viewModel;
            }

            var source = Open("Source", ClockType.DY22);
            var channel = source.Arp.File.Channels.Channels[0];
            channel.Programs.Add(new ProgramsModel { Type = ProgramType.Week, Programs = { new ProgramModel { Agreed = 1, MonOn = 1, MonOff = 1, HourOn = 6, HourOff = 7 }, new ProgramModel { Agreed = 1, MonOn = 1, MonOff = 1, AstroOn = 1, HourOff = 23 } } });
            channel.Programs.Add(new ProgramsModel { Type = ProgramType.Calendar, Programs = { new ProgramModel { Agreed = 1, MonOn = 1, MonOff = 1, HourOn = 6, HourOff = 7, StartDay = 1, StartMonth = 1, StartYear = 2027, EndDay = 2, EndMonth = 1, EndYear = 2027 } } });
            // Saves and then calls Update so that ChannelsPrograms lists the new programs.
            provider.ProjectManager.Value.Save(source.Project, source.Arp);
            source.Update(source.Project, source.Arp);
            // Header rows are dropped, leaving the three program rows to copy.
            var items = source.ChannelsPrograms[0].Value.Where(i => !i.IsHeader).ToList();
            source.CopyProgramsCommand.Execute(new ChannelProgramItems(source.Project.Id, items, 0));

            // The target is a D21 clock, which cannot take all of the copied programs.
            var target = Open("Target", ClockType.D21);
            target.PasteProgramsCommand.Execute(0);

            var week = provider.ProjectManager.Value.Load(target.Project).File.Channels.Channels.Single().Programs.Single(p => p.Type == ProgramType.Week).Programs;
            Assert.Equal(3, items.Count);
            // Only the plain 6:00 to 7:00 week program arrives; the astro week program and the
            // calendar program are left out.
            Assert.Equal(new[] { 6 }, week.Select(p => p.HourOn));
            // A toast reports the skipped paste with this exact text.
            Assert.Contains("programs_paste_notok:1,3", provider.Views.Toasts);
        }
    }
}
