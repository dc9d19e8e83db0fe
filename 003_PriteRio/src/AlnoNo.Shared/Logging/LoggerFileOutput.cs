using System;
using System.IO;

namespace AlnoNo.Logging
{
    /// <summary>
    /// Writes what the <see cref="Logger"/>s write to the log file of the app's personal folder
    /// (through <see cref="Logger.OutputStream"/>).
    /// </summary>
    public static class LoggerFileOutput
    {
        /// <summary>
        /// Starts a new log file with the given header line.
        /// </summary>
        public static void Init(string header)
        {
            // The Create option makes the folder when it is missing.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            // A second Init closes the old writer before the file is opened again.
            Logger.OutputStream?.Dispose();
            // false overwrites, so every Init starts a fresh log. Synchronized lets loggers on
            // several threads share the writer.
            Logger.OutputStream = TextWriter.Synchronized(new StreamWriter(Path.Combine(folder, "log.txt"), false));
            Logger.OutputStream.WriteLine($"{DateTime.UtcNow:s}|{header}");
        }

        /// <summary>
        /// Writes what is buffered to the file.
        /// </summary>
        public static void Flush()
        {
            Logger.OutputStream?.Flush();
        }
    }
}
