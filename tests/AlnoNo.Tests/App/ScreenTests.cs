/*
 * These tests check the About, Help and App settings screens. Legal pages and help open as PDFs
 * shown through the pdf.js viewer asset. App settings must survive a restart of the host and give
 * a new project its default location.
 */
using System.IO;
using Xunit;

namespace AlnoNo.Tests.App
{
    [Collection("Clocks")]
    public class ScreenTests
    {
        private const string Viewer = "file:///android_asset/pdfjs/web/viewer.html?file=file%3A%2F%2F%2Fandroid_asset%2Ffiles%2Fen%2F";

        [Fact]
        public void AboutShowsTheAppAndOpensLegalPagesAndLicences()
        {
            using var app = new AppHost();

            var about = app.Do("drawer About");
            Assert.Contains("[settingValue] \"Time-Switch App\"", about);
            Assert.Contains("[settingName] \"Build date\"", about);
            // Items 4, 5 and 7 each open a PDF, and back returns to About before the next item is
            // tapped.
            foreach (var (item, pdf) in new[] { ("4", "licenceagreement"), ("5", "privacypolicy"), ("7", "imprint") })
            {
                Assert.Contains($"[PdfView] \"{Viewer}{pdf}.pdf\"", app.Do("item " + item));
                app.Do("back");
            }

            // The licences page must show the bundled licence texts and no load error.
            var licences = app.Do("item 6");
            Assert.Contains("== MainActivity: Open source licences", licences);
            Assert.Contains("Copyright (c) 2007 James Newton-King", licences);
            Assert.Contains("Apache License", licences);
            Assert.DoesNotContain("Could not load", licences);
        }

        [Fact]
        public void HelpShowsTheHelpPdf()
        {
            using var app = new AppHost();

            Assert.Contains($"[PdfView] \"{Viewer}help.pdf\"", app.Do("drawer Help"));
        }

        [Fact]
        public void AppSettingsAreSavedAndANewProjectTakesTheDefaultLocation()
        {
            using var app = new AppHost();
            app.Do("drawer App settings");
            app.Do("item 2"); // ask before pasting programs: off
            app.Do("item 1"); // default location: Austria, Vienna
            app.Do("item 7");
            Assert.Contains("[settingValue] \"Vienna\"", app.Do("item 1"));
            // Pressing back until the host reports finished closes the app fully before the
            // restart below.
            while (!app.Host.IsFinished)
            {
                app.Do("back");
            }

            app.Host.Start(); // the app starts again with the same data
            var settings = app.Do("drawer App settings");
            Assert.Contains("[settingName] \"Default location\"  [settingValue] \"Vienna\"", settings);
            Assert.Contains("[settingValue] \"Off\"  [settingOn] [ ]", settings);

            app.Do("drawer Projects");
            app.Do("tap fabNewElement");
            // Accepting without typing a name gives the default "New project 1", whose file
            // carries the Vienna location chosen above.
            app.Do("item 13");
            app.Do("menu Accept");
            Assert.Contains("LocationName=\"Vienna\"", File.ReadAllText(Path.Combine(app.Home, "Documents", "New project 1.arp")));
        }
    }
}
