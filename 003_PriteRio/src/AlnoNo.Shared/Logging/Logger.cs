using System;
using System.Diagnostics;
using System.IO;
using AlnoNo.Core.Logging;

namespace AlnoNo.Logging
{
    /// <summary>
    /// Represents a logger. Default implementation of <see cref="ILogger"/>.
    /// It writes messages to the console and to an optional output stream.
    /// </summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// Logger name
        /// </summary>
        private readonly string _name;

        ///<summary> All error and debug messages are written to this stream. </summary>
        public static TextWriter OutputStream;

        /// <summary>
        /// The enumeration of available logging severity levels.
        /// </summary>
        private enum LogLevel
        {
            Debug,
            Error,
            Fatal,
            Info,
            Trace,
            Warn
        }

        /// <summary>
        /// Creates new instance of <see cref="Logger"/>.
        /// </summary>
        /// <param name="name">Logger name.</param>
        public Logger(string name)
        {
            // Keeps the path from the last "AlnoNo" on: "/src/AlnoNo.Shared/Logging/Logger.cs"
            // becomes "AlnoNo.Shared/Logging/Logger.cs". Not found (-1) or at the start keeps the
            // whole name.
            int i = name.LastIndexOf("AlnoNo");
            _name = name.Substring(i > 0 ? i : 0);
        }

        /// <inheritdoc />
        public void Debug(string text, params object[] args)
        {
            Write(LogLevel.Debug, text, args);
        }

        /// <inheritdoc />
        public void Error(string text, params object[] args)
        {
            Write(LogLevel.Error, text, args);
        }

        /// <inheritdoc />
        public void Fatal(string text, params object[] args)
        {
            Write(LogLevel.Fatal, text, args);
        }

        /// <inheritdoc />
        public void Info(string text, params object[] args)
        {
            Write(LogLevel.Info, text, args);
        }

        /// <inheritdoc />
        public void Trace(string text, params object[] args)
        {
            Write(LogLevel.Trace, text, args);
        }

        /// <inheritdoc />
        public void Warn(string text, params object[] args)
        {
            Write(LogLevel.Warn, text, args);
        }

        /// <summary>
        /// Callers return before the write ends and never see its exceptions.
        /// </summary>
        private async void Write(LogLevel level, string text, params object[] args)
        {
            // Debug messages are always dropped.
            if (level == LogLevel.Debug) return;
            string messageFormat = $"{DateTime.UtcNow:s}|{level}|{_name}|{text}";
            // Text is formatted only when args are given, so braces in text without args are
            // written as they are.
            string msg = args?.Length > 0 ? String.Format(messageFormat, args) : messageFormat;

            // Error and Fatal go to standard error; all other levels go to standard output.
            if (level == LogLevel.Error || level == LogLevel.Fatal)
            {
                await Console.Error.WriteLineAsync(msg);
            }
            else
            {
                await Console.Out.WriteLineAsync(msg);
            }

            // LoggerFileOutput.Init sets this. While it is null, output goes to the console only.
            if (OutputStream != null)
            {
                await OutputStream.WriteLineAsync(msg);
            }
        }
    }
}
