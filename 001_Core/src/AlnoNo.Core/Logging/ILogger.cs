/*
 * A logging interface with six severities, from Trace up to Fatal. Each method takes a format
 * string followed by the arguments placed into it.
 */
namespace AlnoNo.Core.Logging
{
    /// <summary>
    /// Writes log messages of several severities.
    /// </summary>
    public interface ILogger
    {
        void Trace(string format, params object[] args);

        void Debug(string format, params object[] args);

        void Info(string format, params object[] args);

        void Warn(string format, params object[] args);

        void Error(string format, params object[] args);

        void Fatal(string format, params object[] args);
    }
}
