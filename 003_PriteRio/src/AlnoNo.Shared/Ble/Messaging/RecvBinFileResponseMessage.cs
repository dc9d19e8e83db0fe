/*
 * Parses and represents one received file part. A success response is a part-number byte followed
 * by exactly PayloadLength data bytes. An error response is a single byte, held as the part number
 * and reported as the error code.
 */
using System;
using System.IO;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class RecvBinFileResponseMessage : BleMessage
    {
        #region Constructors

        public static RecvBinFileResponseMessage Parse(byte[] payload, int offset, int length, bool isError)
        {
            if (payload == null)
            {
                throw new FormatException("Invalid payload");
            }

            if (isError)
            {
                if (length != 1)
                {
                    throw new FormatException("Invalid payload");
                }

                // An error response keeps the byte as PartNumber and leaves Part null. ErrorCode
                // then returns that byte.
                return new RecvBinFileResponseMessage(payload[offset]);
            }

            // A success response must be exactly 129 bytes: one part-number byte plus 128 data
            // bytes. A length of 128 or 130 throws FormatException.
            if (length != RecvBinFileRequestMessage.PayloadLength + 1)
            {
                throw new FormatException("Invalid payload");
            }

            // With offset 4 and length 129, the part number is payload[4] and the data is
            // payload[5] to payload[132], so 128 bytes reach the constructor.
            return new RecvBinFileResponseMessage(payload[offset], payload, offset + 1, length - 1);
        }

        #endregion

        #region Overrides

        public override byte Command => (byte)BleMessageCommand.RecvBinFile;
            
        #endregion

        #region Constructors

        private RecvBinFileResponseMessage(byte partNumber)
        {
            PartNumber = partNumber;
            IsError = true;
        }

        public RecvBinFileResponseMessage(byte partNumber, byte[] buffer, int offset, int length)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            // The public constructor enforces the same 128-byte rule with an ArgumentException,
            // because it can be called directly without going through Parse.
            if (length != RecvBinFileRequestMessage.PayloadLength)
            {
                throw new ArgumentException("Invalid length.", nameof(length));
            }

            PartNumber = partNumber;
            Part = new byte[length];
            // The data is copied into a new array, so later reuse of the receive buffer does not
            // change Part. BlockCopy throws if offset plus length runs past the end of the buffer.
            Buffer.BlockCopy(buffer, offset, Part, 0, length);
        }

        #endregion

        #region Overrides

        public override byte ErrorCode => IsError ? PartNumber : (byte) 0;

        public byte PartNumber { get; }

        public byte[] Part { get; }

        /// <summary>
        /// Rebuilds the wire form, which is the part number followed by the data: 129 bytes for a
        /// data part, or one byte for an error message whose Part is null.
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
