/*
 * These tests drive the project settings screens through AppHost commands, then check both the
 * values shown and the attributes saved in the project's .arp XML. OpenSettings creates a project
 * and returns the settings list. Pick and PickDate open a dialog from a list row, set it and
 * confirm with OK, returning the screen that follows. Saved and AssertSaved read the Settings
 * element back from disk. The location test points the geocoding service at a local server through
 * an environment variable before the host is built.
 */
using System;
using System.IO;
using System.Xml.Linq;
using AlnoNo.Services;
using Geocoding;
using Xunit;

namespace AlnoNo.Tests.App
{
    [Collection("Clocks")]
    public class ProjectSettingsTests
    {
        // Clock types as the new-project chooser lists them unfiltered.
        private const int D11 = 1;
        private const int D21Lux = 4;
        private const int DY22 = 13;

        /// <summary>Creates a project through the app and opens its settings from the editor's menu.</summary>
        private static string OpenSettings(AppHost app, int clockType, string name)
        {
            app.Do("tap fabNewElement");
            app.Do($"item {clockType}");
            app.Do($"type project_entername_input {name}");
            Assert.Contains($"== MainActivity: {name}", app.Do("menu Accept"));
            // Returns the settings list text so callers can check which rows are present or absent
            // for the clock type.
            return app.Do("menu Settings");
        }

        /// <summary>Picks values in the open picker dialog (picker number, row) and confirms it.</summary>
        private static string Pick(AppHost app, string item, params (int Picker, int Row)[] rows)
        {
            app.Do(item);
            foreach (var (picker, row) in rows)
            {
                // Sets picker number n to a row position. A position is not the shown value: row 4
                // of the threshold picker shows "3 lx".
                app.Do($"value numberPicker{picker} {row}");
            }

            return app.Do("tap OK");
        }

        /// <summary>
        /// The date is given as yyyy-MM-dd and is displayed in the app's own format, such as 04/04
        /// or 07/10/2027.
        /// </summary>
        private static string PickDate(AppHost app, string item, string date)
        {
            app.Do(item);
            app.Do($"date date_picker {date}");
            return app.Do("tap OK");
        }

        private static XElement Saved(AppHost app, string name)
        {
            // Loads the file anew on each call, so it reflects what the app last wrote to
            // Documents/<name>.arp.
            return XDocument.Load(Path.Combine(app.Home, "Documents", name + ".arp")).Root.Element("File").Element("Settings");
        }

        private static void AssertSaved(XElement settings, params (string Name, string Value)[] values)
        {
            foreach (var (name, value) in values)
            {
                // Comparing tuples puts the attribute name in any failure message; a missing
                // attribute casts to null and fails.
                Assert.Equal((name, value), (name, (string)settings.Attribute(name)));
            }
        }

        [Fact]
        public void TwoChannelAstroClockChangesItsSettingsThroughPickersAndSwitchesAndSavesThem()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            var list = OpenSettings(app, DY22, "Twin");
            // A two-channel astro clock has no holiday, control input, light threshold or delay
            // rows.
            foreach (var absent in new[] { "Holiday period", "Control input", "Light threshold", "Delay" })
            {
                Assert.DoesNotContain($"[settingName] \"{absent}\"", list);
            }

            // Item 13 is refused with a toast until item 8 switches expert mode on.
            Assert.Contains("toast: Channel change can only be changed in expert mode.", app.Do("item 13"));
            Assert.Contains("#8: [settingName] \"Expert mode\"  [settingValue] \"Active\"  [settingOn] [x]", app.Do("item 8"));

            app.Do("item 4");
            // Choosing row 3 of the first picker adds a "Summer time start" row at #3, and it is
            // set to 04/04. These are saved as SummertimeType 3 and FromMonth/FromDay 4.
            Assert.Contains("[settingValue] \"USA\"", Pick(app, "item 1", (1, 2)));
            Assert.Contains("[settingValue] \"2027\"", Pick(app, "item 2", (1, 16)));
            Assert.Contains("#3: [settingName] \"Summer time start (mm/dd)\"  [settingValue]", Pick(app, "item 1", (1, 3)));
            Assert.Contains("[settingValue] \"04/04\"", PickDate(app, "item 3", "2027-04-04"));
            app.Do("back");

            app.Do("item 3");
            // Row 1 of the first picker gives W, S and the minus sign, saved as EastWest,
            // NorthSouth and TimezoneEastWest 1. Row 2 of the minute picker shows 30m and is saved
            // as TimezoneMinute 30.
            Assert.Contains("[settingValue] \"W 3° 15'\"", Pick(app, "item 1", (1, 1), (2, 3), (3, 15)));
            Assert.Contains("[settingValue] \"S 33° 0'\"", Pick(app, "item 2", (1, 1), (2, 33)));
            Assert.Contains("[settingValue] \"-5h 30m\"", Pick(app, "item 3", (1, 1), (2, 5), (3, 2)));
            app.Do("back");

            Assert.Contains("[settingName] \"Offset type\"  [settingValue] \"Angle\"", Pick(app, "item 9", (1, 1)));
            // Values set on this channel page are checked below under the attributes ending in 2,
            // such as SunsetOffsetMinute2 30 and SunsetCorrectFactor2 12.
            Assert.Contains("#3: [item_channel_program_header] \"Channel 1\"", app.Do("item 5"));
            Assert.Contains("#11: [settingName] \"Offset\"  [settingValue] \"-1° 30'\"", Pick(app, "item 11", (1, 1), (2, 1), (3, 30)));
            Assert.Contains("#12: [settingName] \"Correction\"  [settingValue] \"12m\"", Pick(app, "item 12", (1, 12)));
            app.Do("back");
            app.Do("item 6");
            // This page's +2° 0' is saved as SunriseOffsetHour 2.
            Assert.Contains("#6: [settingName] \"Offset\"  [settingValue] \"+2° 0'\"", Pick(app, "item 6", (1, 0), (2, 2), (3, 0)));
            app.Do("back");

            app.Do("item 12");
            // Switching cyclic mode on shows a 00:00:02 period; setting the second picker to 10
            // makes it 00:10:02, saved as CyclicTimeMinute2 10.
            Assert.Contains("#7: [settingName] \"Period\"  [settingValue] \"00:00:02\"", app.Do("item 6"));
            Assert.Contains("#7: [settingName] \"Period\"  [settingValue] \"00:10:02\"", Pick(app, "item 7", (2, 10)));
            app.Do("back");
            Assert.Contains("[settingName] \"Channel change\"  [settingValue] \"Weekly\"", Pick(app, "item 13", (1, 2)));
            // Items 10 and 11 flip two switches; after back, the file holds ChangeChannel 2 and
            // both flags set to 1.
            app.Do("item 10");
            app.Do("item 11");
            app.Do("back");

            AssertSaved(Saved(app, "Twin"), ("ExpertModeActive", "1"), ("EastWest", "1"), ("Length", "3"), ("LengthMinute", "15"),
                ("NorthSouth", "1"), ("Width", "33"), ("TimezoneEastWest", "1"), ("TimezoneHour", "5"), ("TimezoneMinute", "30"),
                ("SummertimeType", "3"), ("SummertimeYear", "2027"), ("SummertimeFromMonth", "4"), ("SummertimeFromDay", "4"),
                ("OffsetType", "1"), ("SunsetOffsetPlusMinus2", "1"), ("SunsetOffsetHour2", "1"), ("SunsetOffsetMinute2", "30"),
                ("SunsetCorrectFactor2", "12"), ("SunriseOffsetHour", "2"), ("CyclicActivate2", "1"), ("CyclicTimeMinute2", "10"),
                ("ChangeChannel", "2"), ("SyncFlagActivated", "1"), ("ContingencyFlagActivated", "1"));
        }

        [Fact]
        public void OneChannelClocksWithoutAstroChangeControlInputHolidayLightAndDelayAndSaveThem()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            var list = OpenSettings(app, D11, "Single");
            // A one-channel clock without astro shows none of the astro, cyclic, channel change,
            // light or delay rows.
            foreach (var absent in new[] { "Astro", "Sunset", "Sunrise", "Offset type", "Cyclic switching", "Channel change", "Light threshold", "Delay" })
            {
                Assert.DoesNotContain($"[settingName] \"{absent}\"", list);
            }

            app.Do("item 7");
            // Changing the control input function is refused outside expert mode, but its delay
            // can still be set to 30 s.
            Assert.Contains("toast: Control input function can only be changed in expert mode.", app.Do("item 1"));
            Assert.Contains("[settingValue] \"00:00:30\"", Pick(app, "item 2", (3, 30)));
            app.Do("back");
            // After item 5 on the settings list, the function can be set to Extra, and the delay
            // row then shows as disabled.
            app.Do("item 5");
            app.Do("item 7");
            var input = Pick(app, "item 1", (1, 1));
            Assert.Contains("#1: [settingName] \"Control input function\"  [settingValue] \"Extra\"", input);
            Assert.Contains("#2: [settingName] \"Control input delay\" (disabled)", input);
            app.Do("back");

            app.Do("item 6");
            // Item 1 switches holiday mode on and shows a start row whose default begins with
            // 08/01/.
            Assert.Contains("#2: [settingName] \"Holiday start (mm/dd/yyyy)\"  [settingValue] \"08/01/", app.Do("item 1"));
            Assert.Contains("[settingValue] \"07/10/2027\"", PickDate(app, "item 2", "2027-07-10"));
            Assert.Contains("[settingValue] \"07/20/2027\"", PickDate(app, "item 3", "2027-07-20"));
            Assert.Contains("[settingValue] \"Astro\"", Pick(app, "item 4", (1, 2)));
            app.Do("back");
            app.Do("back");
            // The two backs close holiday and settings before the file is read.
            AssertSaved(Saved(app, "Single"), ("ControlInputFunction", "1"), ("DelaySecond", "30"), ("HolidayMode", "1"),
                ("HolidayFromDay", "10"), ("HolidayFromMonth", "7"), ("HolidayToDay", "20"), ("HolidayToYear", "2027"), ("HolidayProgram", "2"));

            app.Do("back");
            // The Lux clock has light threshold and delay rows: 20 lx and 3 lx are saved as
            // ThresholdOff 20 and ThresholdOn 3, and the delay as SwitchDelay 60.
            OpenSettings(app, D21Lux, "Lux");
            app.Do("item 5");
            Assert.Contains("[settingValue] \"20 lx\"", Pick(app, "item 1", (1, 20)));
            Assert.Contains("[settingValue] \"3 lx\"", Pick(app, "item 2", (1, 4)));
            app.Do("back");
            Assert.Contains("[settingName] \"Delay\"  [settingValue] \"60s\"", Pick(app, "item 11", (1, 30)));
            app.Do("back");
            AssertSaved(Saved(app, "Lux"), ("ThresholdOff", "20"), ("ThresholdOn", "3"), ("SwitchDelay", "60"));
        }

        [Fact]
        public void LocationIsFoundByPositionAndNameAddedUsedAndACustomCityDeleted()
        {
            // Port 0 lets the server take a free port; its URL is put in the environment before
            // AppHost is built, so the location service uses it.
            using var server = new GeocodingServer("http://127.0.0.1:0");
            server.Start();
            Environment.SetEnvironmentVariable(CityAndCountryService.GeocodingUrlVariable, server.Url);
            using var app = new AppHost();
            app.Do("tap button_projects");
            // A new project shows Bielefeld as its location at first.
            Assert.Contains("[settingValue] \"Bielefeld\"", OpenSettings(app, D11, "Here"));

            app.Do("item 2");
            // The search by position finishes later, so the screen is reread up to 20 more times
            // until Berlin appears.
            var found = app.Do("tap fab");
            for (var i = 0; i < 20 && !found.Contains("\"Berlin\""); i++)
            {
                found = app.Do("screen");
            }

            Assert.Contains("[textSettingsFindLocationCity] \"Berlin\"", found);
            app.Do("menu Accept");
            Assert.Contains("#2: [settingName] \"Location\"  [settingValue] \"Berlin\"", app.Do("menu Settings"));

            app.Do("item 2");
            app.Do("tap fab");
            app.Do("type Search Munich");
            // Searching by name with enter finds Munich, which is saved with its name and
            // coordinates 48 and 11.
            Assert.Contains("[textSettingsFindLocationCity] \"Munich\"", app.Do("enter Search"));
            app.Do("menu Accept");
            Assert.Contains("[settingValue] \"Munich\"", app.Do("menu Settings"));
            AssertSaved(Saved(app, "Here"), ("LocationName", "Munich"), ("Width", "48"), ("Length", "11"));

            var locations = app.Do("item 2");
            // Both found cities are listed as custom entries at rows 4 and 5; deleting Berlin
            // moves Munich up to row 4.
            Assert.Contains("#4: [settingName]  [settingValue] \"Berlin\"  [settingsOptionFrame]", locations);
            Assert.Contains("#5: [settingName]  [settingValue] \"Munich\"  [settingsOptionFrame]", locations);
            app.Do("item 4 settingsOptionFrame");
            locations = app.Do("popup Delete");
            Assert.DoesNotContain("\"Berlin\"", locations);
            Assert.Contains("#4: [settingName]  [settingValue] \"Munich\"  [settingsOptionFrame]", locations);
        }
    }
}
