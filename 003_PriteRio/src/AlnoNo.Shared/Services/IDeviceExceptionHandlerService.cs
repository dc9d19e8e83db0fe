using System;

namespace AlnoNo.Services
{
    /// <summary>
    /// The keys pick the protocol error texts; connection errors use fixed texts.
    /// </summary>
    public interface IDeviceExceptionHandlerService
    {
        /// <summary>
        /// Returns the message telling the user about an error of a device job.
        /// </summary>
        string GetErrorMessage(Exception exception, DeviceExceptionI18nKeys keys);
    }
}
