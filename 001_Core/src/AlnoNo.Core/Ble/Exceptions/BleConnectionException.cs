/*
 * Connection failure that records its cause. The message-and-exception constructor marks it
 * unexpected, and a cancellation marks it a timeout.
 */
using Plugin.BLE.Abstractions.Exceptions;
using System;

namespace AlnoNo.Core.Ble.Exceptions
{
    public class BleConnectionException : BleException
    {
        public BleConnectionException(string message, Exception exception) : base(message, exception)
        {
            IsUnexpected = true;
        }

        public BleConnectionException(DeviceConnectionException deviceConnectionException) : base("Failed to connect to device.", deviceConnectionException)
        {
        }

        /// <summary>
        /// A cancelled connect attempt is treated as a timeout.
        /// </summary>
        public BleConnectionException(OperationCanceledException operationCanceledException) : base("Failed to connect to device.", operationCanceledException)
        {
            IsTimeout = true;
        }

        public bool IsTimeout { get; }

        public bool IsUnexpected { get; }
    }
}
