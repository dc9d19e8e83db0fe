using System;
using System.IO;
using AndroidHost;

namespace AlnoNo.Tests.App
{
    /// <summary>
    /// Starts the app through the console host with its data in a fresh HOME folder.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        public AppHost()
        {
            // HOME is set before the Host exists, so the app writes its data into this fresh
            // folder. The variable is process-wide.
            Home = Directory.CreateTempSubdirectory("priterio-home").FullName;
            Environment.SetEnvironmentVariable("HOME", Home);
            Host = new Host();
            StartScreen = Host.Start();
        }

        public string Home { get; }

        public Host Host { get; }

        public string StartScreen { get; }

        public string Do(string input) => Host.Execute(input);

        public void Dispose()
        {
            // This backs out of every open activity before the folder is deleted, so no screen
            // still uses its files.
            while (!Host.IsFinished && Host.Activity != null)
            {
                Host.Execute("back");
            }

            Directory.Delete(Home, true);
        }
    }
}
