/*
 * Builds a request for one numbered part of a binary file from the device. The payload is the
 * single part-number byte.
 */
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class RecvBinFileRequestMessage : BleMessage
    {
        #region Constructors

        /// <summary>
        /// Fixed size in bytes of one file part. RecvBinFileResponseMessage checks incoming data
        /// against this value.
        /// </summary>
        public const int PayloadLength = 128;

        public RecvBinFileRequestMessage(byte partNumber)
        {
            PartNumber = partNumber;
        }

        #endregion

        #region Overrides

        public override byte Command => (byte)BleMessageCommand.RecvBinFile;

        /// <summary>
        /// A message flagged as an error reports its part number as the error code, and any other
        /// message reports 0.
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
