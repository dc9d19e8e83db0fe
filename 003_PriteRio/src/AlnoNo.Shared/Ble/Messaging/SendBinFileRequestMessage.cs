/*
 * Builds a request that sends one numbered part of a binary file to the device. The payload is the
 * part-number byte followed by the part's bytes.
 */
using System;
using System.IO;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SendBinFileRequestMessage : BleMessage
    {
        #region Constructors

        public const int PayloadLength = 128;

        public SendBinFileRequestMessage(byte partNumber, byte[] part)
        {
            PartNumber = partNumber;
            // A null part is rejected at construction. The part's length is not checked here, so
            // the payload size is 1 plus part.Length.
            Part = part ?? throw new ArgumentNullException(nameof(part));
        }

        #endregion

        #region Overrides

        public override byte Command => (byte)BleMessageCommand.SendBinFile;

        public override byte ErrorCode => IsError ? PartNumber : (byte)0;

        public byte PartNumber { get; }

        public byte[] Part { get; }

        /// <summary>
        /// For a 128-byte part, the payload is 129 bytes, with the part number first.
        /// </summary>
        public override byte[] GetPayload()
        {
            using (var stream = new MemoryStream())
            {
                stream.WriteByte(PartNumber);
                if (Part != null)
                {
                    stream.Write(Part, 0, Part.Length);
                }
                return stream.ToArray();
            }
        }

        #endregion
    }
}
