/*
 * Wraps the underlying exception for an operation that timed out, keeping it as InnerException.
 */
using System;

namespace AlnoNo.Ble.Exceptions
{
    public class AmberBleTimeoutException : AmberBleException
    {
        public AmberBleTimeoutException(Exception innerException) : base("Timeout.", innerException)
        {
        }
    }
}
