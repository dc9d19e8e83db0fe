using System.Runtime.CompilerServices;

namespace AlnoNo.Core.Logging
{
    /// <summary>
    /// Hands out loggers named after the calling source file.
    /// </summary>
    public interface ILogManager
    {
        ILogger GetLog([CallerFilePath] string callerFilePath = "");
    }
}
