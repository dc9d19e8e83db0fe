/*
 * The app must start on Home and create its database.db under Documents; it goes to Projects and
 * back, and a further back from Home finishes the host.
 */
using System.IO;
using Xunit;

namespace AlnoNo.Tests.App
{
    [Collection("Clocks")]
    public class StartTests
    {
        [Fact]
        public void AppStartsOnHomeAndGoesToProjectsAndBack()
        {
            using var app = new AppHost();

            Assert.Contains("== MainActivity: Home", app.StartScreen);
            Assert.Contains("[button_projects] \"Projects\"", app.StartScreen);
            Assert.True(File.Exists(Path.Combine(app.Home, "Documents", "database.db")));

            Assert.Contains("== MainActivity: Projects", app.Do("tap button_projects"));
            Assert.Contains("== MainActivity: Home", app.Do("back"));
            app.Do("back");
            Assert.True(app.Host.IsFinished);
        }
    }
}
