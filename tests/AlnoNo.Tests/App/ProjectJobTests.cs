/*
 * These tests drive the project list screens through text commands on an AppHost and check three
 * things: the screen text each command returns, the .arp files under the host's home folder, and
 * the project names stored in the app's database. Each test builds its own host and taps into the
 * projects list first. New creates a project and returns to the list, so later steps start from
 * there. Tests in the same xUnit "Clocks" collection never run in parallel with each other. The
 * last test calls the native file-system service directly, without the app.
 */
using System;
using System.IO;
using System.Linq;
using AlnoNo.Droid.Services;
using Xunit;

namespace AlnoNo.Tests.App
{
    [Collection("Clocks")]
    public class ProjectJobTests
    {
        // Clock types as the chooser lists them unfiltered.
        private const int D11 = 1;
        private const int DY22 = 13;

        /// <summary>
        /// Builds a path under the host's "Documents" folder from any further segments; with no
        /// segments it is the folder itself, which the rename test lists.
        /// </summary>
        private static string Documents(AppHost app, params string[] path) => Path.Combine(new[] { app.Home, "Documents" }.Concat(path).ToArray());

        /// <summary>
        /// Points at Documents/Android/data/files/&lt;folder&gt;, where the Export and Import
        /// folders checked below live.
        /// </summary>
        private static string Files(AppHost app, string folder) => Documents(app, "Android", "data", "files", folder);

        /// <summary>
        /// Returns bare file names, sorted, so comparisons with expected arrays do not depend on
        /// the order the directory is enumerated in.
        /// </summary>
        private static string[] Names(string folder) => Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();

        /// <summary>
        /// Reads names straight from the app's database engine, so a test checks stored state and
        /// not only what the list shows.
        /// </summary>
        private static string[] ProjectNames() => AlnoNo.Droid.App.ObjectProvider.DatabaseEngine.Value.Projects.GetAll().Select(p => p.Name).OrderBy(n => n).ToArray();

        /// <summary>
        /// True only when both quoted names are found and the first occurs earlier; the quotes keep
        /// "Beta" from matching inside "Beta 1".
        /// </summary>
        private static bool Before(string screen, string first, string second)
        {
            var index = screen.IndexOf($"\"{first}\"");
            // If the second name is missing, IndexOf gives -1, the comparison fails, and so does
            // the test.
            return index >= 0 && index < screen.IndexOf($"\"{second}\"");
        }

        /// <summary>
        /// Taps add, picks the clock-type row, names the project, expects the editor titled with
        /// that name, then goes back to the list.
        /// </summary>
        private static void New(AppHost app, int clockType, string name)
        {
            app.Do("tap fabNewElement");
            app.Do($"item {clockType}");
            app.Do($"type project_entername_input {name}");
            Assert.Contains($"== MainActivity: {name}", app.Do("menu Accept"));
            app.Do("back");
        }

        [Fact]
        public void ListShowsProjectsAndSearchesAndSorts()
        {
            using var app = new AppHost();
            // An empty list shows the empty-view text until the first project exists.
            Assert.Contains("[emptyView] \"No projects yet. Tap + to create one.\"", app.Do("tap button_projects"));
            New(app, D11, "Alpha");
            New(app, DY22, "Beta");

            var list = app.Do("screen");
            Assert.DoesNotContain("[emptyView]", list);
            // The row date is today's UTC date in the current culture's short format.
            Assert.Contains($"[nameTextView] \"Beta\"  [clockTypeTextView] \"DY22\"  [updatedTextView] \"{DateTime.UtcNow.ToShortDateString()}\"", list);
            // With no sort chosen, Beta, created after Alpha, is listed above it.
            Assert.True(Before(list, "Beta", "Alpha"));

            // Searching the lowercase "bet" still finds Beta and hides Alpha; back ends the search
            // and Alpha shows again.
            app.Do("menu Search");
            var found = app.Do("type Search bet");
            Assert.Contains("\"Beta\"", found);
            Assert.DoesNotContain("\"Alpha\"", found);
            Assert.Contains("\"Alpha\"", app.Do("back"));

            // Each pass through the sort dialog sets a field and a direction. Name ascending puts
            // Alpha first, clock type descending puts the DY22 project Beta first, and date
            // ascending puts the older Alpha first.
            app.Do("menu Sort by");
            app.Do("tap sortby_dialog_name");
            app.Do("tap sortby_dialog_asc");
            Assert.True(Before(app.Do("tap OK"), "Alpha", "Beta"));
            app.Do("menu Sort by");
            app.Do("tap sortby_dialog_clocktype");
            app.Do("tap sortby_dialog_desc");
            Assert.True(Before(app.Do("tap OK"), "Beta", "Alpha"));
            app.Do("menu Sort by");
            app.Do("tap sortby_dialog_date");
            app.Do("tap sortby_dialog_asc");
            Assert.True(Before(app.Do("tap OK"), "Alpha", "Beta"));
        }

        [Fact]
        public void NewProjectIsChosenNamedAndOpensInTheEditor()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D11, "Alpha");

            // The filters leave a row #4 but no #5, so at most four clock types stay listed; item
            // 1 then fills the name field with its full type name.
            Assert.Contains("== NewProjectActivity: New project", app.Do("tap fabNewElement"));
            app.Do("tap filterAstroYes");
            var filtered = app.Do("tap filterChannelTwo");
            Assert.Contains("#4: [clockTypeImageView]  [nameTextView] \"AlphaRex³\"  [clockTypeTextView] \"DY22 DCF/GPS\"", filtered);
            Assert.DoesNotContain("#5:", filtered);
            Assert.Contains("[project_entername_value] \"AlphaRex³ D22 Astro\"", app.Do("item 1"));

            // An empty name and "alpha", which differs from Alpha only in case, both show errors,
            // and Accept then stays on the chooser.
            Assert.Contains("error: \"The project name cannot be empty.\"", app.Do("type project_entername_input "));
            Assert.Contains("error: \"A project with this name already exists.\"", app.Do("type project_entername_input alpha"));
            Assert.Contains("== NewProjectActivity", app.Do("menu Accept"));

            // A valid name opens the editor with no week programs. It also writes the file to
            // Documents and a copy to the Export folder, and stores the project in the database.
            app.Do("type project_entername_input Mine");
            var editor = app.Do("menu Accept");
            Assert.Contains("== MainActivity: Mine", editor);
            Assert.Contains("\"Week programs (0 of 28)\"", editor);
            Assert.True(File.Exists(Documents(app, "Mine.arp")));
            Assert.True(File.Exists(Path.Combine(Files(app, "Export"), "Mine.arp")));
            Assert.Equal(new[] { "Alpha", "Mine" }, ProjectNames());
        }

        [Fact]
        public void ItemMenuRenamesDuplicatesAndDeletesAndMultiSelectDeletes()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D11, "Alpha");

            // "item 1 actionsFrame" opens the row's action popup; the rename dialog shows the
            // clock type name as its value.
            app.Do("item 1 actionsFrame");
            Assert.Contains("[project_entername_value] \"AlphaRex³ D11\"", app.Do("popup Rename project"));
            app.Do("type project_entername_input Beta");
            Assert.DoesNotContain("\"Alpha\"", app.Do("menu Accept"));
            // After the rename only Beta.arp and the Android folder remain, with database.db and
            // log.txt filtered out, so no Alpha.arp is left behind.
            Assert.Equal(new[] { "Android", "Beta.arp" }, Directory.GetFileSystemEntries(Documents(app)).Select(Path.GetFileName).Where(n => n != "database.db" && n != "log.txt").OrderBy(n => n));

            app.Do("item 1 actionsFrame");
            // Duplicating proposes the name with " 1" appended.
            Assert.Contains("[project_entername_input] \"Beta 1\"", app.Do("popup Duplicate project"));
            app.Do("menu Accept");
            Assert.Equal(new[] { "Beta", "Beta 1" }, ProjectNames());

            app.Do("item 1 actionsFrame");
            Assert.Contains("[question_dialog_question] \"Delete project Beta 1?\"", app.Do("popup Delete"));
            app.Do("tap OK");
            Assert.Equal(new[] { "Beta" }, ProjectNames());

            // Select starts action mode on the first row and item 2 adds a second one, so the
            // delete question counts two projects.
            New(app, D11, "Gamma");
            app.Do("item 1 actionsFrame");
            app.Do("popup Select");
            Assert.Contains("action mode 2 selected", app.Do("item 2"));
            Assert.Contains("[question_dialog_question] \"Delete 2 projects?\"", app.Do("action Delete"));
            Assert.Contains("[emptyView]", app.Do("tap OK"));
            Assert.Empty(ProjectNames());
        }

        [Fact]
        public void ShareHandsOverProjectFilesAndSyncMirrorsTheProjects()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D11, "Alpha");
            New(app, D11, "Beta");
            // Shared URIs are the content scheme with the provider authority, followed by the
            // absolute Documents path.
            var uri = "content://com.calberix.timeswitch.FileProvider" + Documents(app);

            app.Do("item 1 actionsFrame");
            Assert.Contains($"share: Share (text/xml): {uri}/Beta.arp", app.Do("popup Share"));
            app.Do("item 1 actionsFrame");
            app.Do("popup Select");
            app.Do("item 2");
            // Sharing the selection lists item 1 (Beta) first, then item 2 (Alpha).
            Assert.Contains($"share: Share 2 projects (text/xml): {uri}/Beta.arp, {uri}/Alpha.arp", app.Do("action Share"));

            // Sync must restore the deleted Alpha.arp and remove the stray Old.arp, leaving
            // exactly one file per project.
            var export = Files(app, "Export");
            File.Delete(Path.Combine(export, "Alpha.arp"));
            File.WriteAllText(Path.Combine(export, "Old.arp"), "gone");
            app.Do("menu Sync projects");
            Assert.Equal(new[] { "Alpha.arp", "Beta.arp" }, Names(export));
        }

        [Fact]
        public void ImportTakesOpenedAndDroppedFilesAndReportsConflictsAndFailures()
        {
            using var app = new AppHost();
            app.Do("tap button_projects");
            New(app, D11, "Source");
            // Copies the project file out of Documents so it can be opened like an outside file.
            var opened = Path.Combine(app.Home, "Source.arp");
            File.Copy(Documents(app, "Source.arp"), opened);

            // Opening it shows the import screen with a clash error because Source exists;
            // renaming it to Copy lets Accept import it.
            var import = app.Do($"open {opened}");
            Assert.Contains("== ImportActivity: Import", import);
            Assert.Contains("error: \"A project with this name already exists.\"", import);
            app.Do("type project_entername_input Copy");
            Assert.Contains("\"Copy\"", app.Do("menu Accept"));

            // Drops three files into the Import folder: a new name, a name that clashes, and a
            // file that is not XML.
            var folder = Files(app, "Import");
            File.Copy(opened, Path.Combine(folder, "Dropped.arp"));
            File.Copy(opened, Path.Combine(folder, "Source.arp"));
            File.WriteAllText(Path.Combine(folder, "Notes.arp"), "shopping list");
            app.Do("back");
            // The dropped files are processed on entering the projects list, which shows a result
            // page naming each failure with its message.
            var result = app.Do("tap button_projects");
            Assert.Contains("== MainActivity: Import result", result);
            Assert.Contains("[settingName] \"Notes\"  [settingValue] \"There is an error in XML document (1, 1).\"", result);
            Assert.Contains("[settingName] \"Source\"  [settingValue] \"A project with this name already exists.\"", result);
            Assert.Contains("\"Dropped\"", app.Do("back"));
            Assert.Equal(new[] { "Copy", "Dropped", "Source" }, ProjectNames());
            // Only the clashing file is left in the Import folder; the imported file and the one
            // that failed to parse are gone.
            Assert.Equal(new[] { "Source.arp" }, Names(folder));
        }

        [Fact]
        public void FileSystemServiceDeletesAFolderWithItsFiles()
        {
            // Calls the native file-system service directly with a test log manager; a folder
            // still holding a file must be removed entirely.
            var folder = Directory.CreateTempSubdirectory("priterio-folder").FullName;
            File.WriteAllText(Path.Combine(folder, "Old.arp"), "old");
            new NativeFileSystemService(new TestLogManager()).DeleteDirectory(folder);
            Assert.False(Directory.Exists(folder));
        }
    }
}
