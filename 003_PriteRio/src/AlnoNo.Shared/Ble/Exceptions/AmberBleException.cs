/*
 * Serves as the common base for the BLE exceptions, so callers can catch every BLE failure in one
 * place.
 */
using System;

namespace AlnoNo.Ble.Exceptions
{
    public class AmberBleException : Exception
    {
        public AmberBleException(string message) : base(message)
        {
        }

        public AmberBleException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
