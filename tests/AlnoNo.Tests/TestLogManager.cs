/*
 * Hands itself out as the logger, so log calls from code under test at any level land as formatted
 * text in one list a test can inspect.
 */
using System.Collections.Generic;
using AlnoNo.Core.Logging;

namespace AlnoNo.Tests
{
    /// <summary>Collects what the code under test logs.</summary>
    public class TestLogManager : ILogManager, ILogger
    {
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// The caller path is ignored and this same object is returned, so all callers share one
        /// list.
        /// </summary>
        public ILogger GetLog(string callerFilePath = "") => this;

        /// <summary>
        /// All six levels add the same formatted text, so a test sees what was logged but not at
        /// which level.
        /// </summary>
        public void Trace(string format, params object[] args) => Messages.Add(string.Format(format, args));
        public void Debug(string format, params object[] args) => Messages.Add(string.Format(format, args));
        public void Info(string format, params object[] args) => Messages.Add(string.Format(format, args));
        public void Warn(string format, params object[] args) => Messages.Add(string.Format(format, args));
        public void Error(string format, params object[] args) => Messages.Add(string.Format(format, args));
        public void Fatal(string format, params object[] args) => Messages.Add(string.Format(format, args));
    }
}
