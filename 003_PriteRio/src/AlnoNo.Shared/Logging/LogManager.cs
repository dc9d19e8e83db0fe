using System.Runtime.CompilerServices;
using AlnoNo.Core.Logging;

namespace AlnoNo.Logging
{
    /// <summary>
    /// Hands out <see cref="Logger"/>s named after the calling source file.
    /// </summary>
    public class LogManager : ILogManager
    {
        /// <summary>
        /// The compiler fills in the caller's source path, which Logger shortens.
        /// </summary>
        public ILogger GetLog([CallerFilePath] string callerFilePath = "")
        {
            return new Logger(callerFilePath);
        }
    }
}
