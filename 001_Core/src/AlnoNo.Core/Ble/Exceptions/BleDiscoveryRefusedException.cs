/*
 * Exception for refused discovery, adding only two constructors that pass through to BleException.
 */
using System;

namespace AlnoNo.Core.Ble.Exceptions
{
    public class BleDiscoveryRefusedException : BleException
    {
        public BleDiscoveryRefusedException(string message) : base(message)
        {

        }

        public BleDiscoveryRefusedException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }
}
