using System;

namespace AlnoNo.Ble.Exceptions
{
    public class AmberBleDisconnectException : AmberBleException
    {
        /// <summary>
        /// Wraps the underlying exception for a connection that dropped unexpectedly, keeping it as
        /// InnerException.
        /// </summary>
        public AmberBleDisconnectException(Exception innerException) : base("Unexpected disconnected.", innerException)
        {
        }
    }
}
