/*
 * Checks ProjectManager's file and database bookkeeping through TestObjectProvider: a project is
 * an .arp file in the database folder with a copy in the export folder and a record in the
 * Projects table. Create, save, rename, duplicate, remove and import must keep all three in step,
 * and name clashes are resolved by NameManager.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlnoNo.Components;
using AlnoNo.Core.Arp;
using AlnoNo.Core.Arp.Xml;
using AlnoNo.Core.Arp.Xml.Models;
using AlnoNo.Core.Components;
using Xunit;

namespace AlnoNo.Tests.Shared
{
    public class ProjectManagerTests
    {
        /// <summary>
        /// A single channel with one Tuesday week program; HourOn marks whose data a later Load
        /// returns.
        /// </summary>
        private static ChannelModel ChannelWithWeekProgram(int hourOn)
        {
            return new ChannelModel
            {
                Programs = { new ProgramsModel { Type = ProgramType.Week, Programs = { new ProgramModel { Agreed = 1, TueOn = 1, TueOff = 1, HourOn = hourOn, HourOff = 23 } } } }
            };
        }

        [Fact]
        public void ProjectIsCreatedSavedRenamedDuplicatedAndRemoved()
        {
            using var provider = new TestObjectProvider();
            var manager = provider.ProjectManager.Value;
            var data = provider.DatabaseSystem.Value.Location;
            var projects = provider.DatabaseEngine.Value.Projects;

            // The name is trimmed before it is used for the file, the export copy and the database
            // record.
            var project = manager.Create(" Garden ", ClockType.DY22);
            Assert.True(File.Exists(Path.Combine(data, "Garden.arp")));
            Assert.True(File.Exists(Path.Combine(provider.Folder, "export", "Garden.arp")));
            Assert.Equal(("Garden", (int)ClockType.DY22), (projects.GetAll().Single().Name, projects.GetAll().Single().ClockType));

            var arp = manager.Load(project);
            // A new project starts with the default location.
            Assert.Equal("Bielefeld", arp.File.Settings.LocationName);
            arp.File.Channels.Channels.Add(ChannelWithWeekProgram(7));
            manager.Save(project, arp);

            // Renaming removes the old file and keeps the saved programs under the new name.
            var renamed = manager.Rename(project, "Yard");
            Assert.False(File.Exists(Path.Combine(data, "Garden.arp")));
            Assert.Equal(7, manager.Load(renamed).File.Channels.Channels[0].Programs[0].Programs[0].HourOn);
            // ExistsProjectName ignores case.
            Assert.True(manager.ExistsProjectName("yard"));
            Assert.False(manager.ExistsProjectName("Garden"));

            // The duplicate gets its own record and a copy of the saved programs.
            var copy = manager.Duplicate(renamed, "Yard copy");
            Assert.Equal(new[] { "Yard", "Yard copy" }, projects.GetAll().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(7, manager.Load(copy).File.Channels.Channels[0].Programs[0].Programs[0].HourOn);

            // Removing a project deletes its record and file and leaves the duplicate in place.
            manager.Remove(renamed);
            Assert.Equal("Yard copy", projects.GetAll().Single().Name);
            Assert.False(File.Exists(Path.Combine(data, "Yard.arp")));
        }

        [Fact]
        public async Task ImportTakesNewFilesAndReportsConflictsAndFailures()
        {
            using var provider = new TestObjectProvider();
            var manager = provider.ProjectManager.Value;
            manager.Create("Garage", ClockType.D21);
            var import = Path.Combine(provider.Folder, "import");

            var shed = new DranebexModel();
            shed.File.ClockType = ClockType.DY11;
            shed.File.Settings.ClockType = ClockType.DY11;
            shed.File.Channels.Channels.Add(ChannelWithWeekProgram(5));
            // Three import files: a valid new project, the same content under the name of the
            // existing "Garage", and a text file that is not XML.
            new ArpXmlSerializer().SerializeToFile(shed, Path.Combine(import, "Shed.arp"));
            File.Copy(Path.Combine(import, "Shed.arp"), Path.Combine(import, "Garage.arp"));
            File.WriteAllText(Path.Combine(import, "Notes.arp"), "shopping list");

            // Sorting by name puts Shed last, so results[2] is the imported project.
            var results = (await manager.ImportAsync()).OrderBy(r => r.Name).ToList();

            Assert.Equal(new[] { ("Garage", ProjectManager.ProjectImportErrorType.Conflict), ("Notes", ProjectManager.ProjectImportErrorType.Failed), ("Shed", ProjectManager.ProjectImportErrorType.Success) },
                results.Select(r => (r.Name, r.ErrorType)));
            // A successfully imported file is removed from the import folder.
            Assert.False(File.Exists(Path.Combine(import, "Shed.arp")));
            Assert.Equal(new[] { "Garage", "Shed" }, provider.DatabaseEngine.Value.Projects.GetAll().Select(p => p.Name).OrderBy(n => n));
            Assert.Equal(5, manager.Load(results[2].Project).File.Channels.Channels[0].Programs[0].Programs[0].HourOn);
        }

        [Fact]
        public void TakenNameGetsTheNextFreeNumber()
        {
            // "Garden.arp" and "Garden 1.arp" are taken, so the next free name is "Garden 2.arp".
            Assert.Equal("Garden 2.arp", new NameManager().GetUniqueFileName("Garden.arp", new[] { "Garden.arp", "Garden 1.arp" }, false));
        }
    }
}
