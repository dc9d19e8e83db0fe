/*
 * Base exception for the BLE layer; the connection and discovery exceptions derive from it.
 */
using System;

namespace AlnoNo.Core.Ble.Exceptions
{
    public class BleException : Exception
    {
        public BleException(string message) : base(message)
        {
        }

        public BleException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
