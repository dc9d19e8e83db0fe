/*
 * Exception for discovery failures, adding only two constructors that pass through to
 * BleException.
 */
using System;

namespace AlnoNo.Core.Ble.Exceptions
{
    public class BleDiscoveryException : BleException
    {
        public BleDiscoveryException(string message) : base(message)
        {

        }

        public BleDiscoveryException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
