/*
 * Parses the device's reply to a sent file part. The reply is always one byte: the part number on
 * success, or the error code when flagged as an error.
 */
using System;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SendBinFileResponseMessage : BleMessage
    {
        #region Constructors

        public static SendBinFileResponseMessage Parse(byte[] payload, int offset, int length, bool isError)
        {
            // Both success and error replies must be exactly one byte. Any other length, or a null
            // payload, throws FormatException.
            if (payload == null || length != 1)
            {
                throw new FormatException("Invalid payload");
            }

            // The same byte is stored as PartNumber in both cases, and IsError is set through the
            // initializer after construction.
            return new SendBinFileResponseMessage(payload[offset])
            {
                IsError = isError
            };
        }

        public SendBinFileResponseMessage(byte partNumber)
        {
            PartNumber = partNumber;
        }

        #endregion

        #region Overrides

        public override byte Command => (byte)BleMessageCommand.SendBinFile;

        /// <summary>
        /// For an error reply, the byte stored as PartNumber is reported as the error code. For
        /// success, 0 is reported.
        /// </summary>
        public override byte ErrorCode => IsError ? PartNumber : (byte)0;

        public byte PartNumber { get; }

        public override byte[] GetPayload()
        {
            return new[] { PartNumber };
        }

        #endregion
    }
}
