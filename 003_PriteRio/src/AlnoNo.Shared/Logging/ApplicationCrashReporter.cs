/*
 * Both handlers write one timestamped crash file for an exception into the folder in Path. They
 * flush the log first so its buffered lines reach disk. Nothing is written while Path is unset or
 * the exception is null.
 */
using System;
using System.IO;

namespace AlnoNo.Logging
{
    /// <summary>
    /// Writes each unhandled exception to a crash file in the folder <see cref="Path"/>.
    /// </summary>
    public static class ApplicationCrashReporter
    {
        public static string Path { get; set; }

        public static void RuntimeHandler(object sender, Exception exception)
        {
            Write("Runtime", exception);
        }

        public static void NativeHandler(object sender, Exception exception)
        {
            Write("Native", exception);
        }

        private static void Write(string kind, Exception exception)
        {
            LoggerFileOutput.Flush();
            if (string.IsNullOrEmpty(Path) || exception == null)
            {
                return;
            }

            var now = DateTime.UtcNow;
            Directory.CreateDirectory(Path);
            // Millisecond precision in the name keeps crashes within the same second in separate
            // files.
            File.WriteAllText(System.IO.Path.Combine(Path, $"crash-{now:yyyyMMdd-HHmmss-fff}.txt"), $"{now:s}|{kind}|{exception}");
        }
    }
}
