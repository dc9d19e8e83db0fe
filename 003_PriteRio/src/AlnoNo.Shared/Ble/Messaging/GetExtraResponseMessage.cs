/*
 * Parses the Get Extra response into either an error code or a single extra byte. In both cases
 * the byte is read at offset; only the success path requires the length to be exactly 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class GetExtraResponseMessage : BleMessage
    {
        #region Constructors

        public static BleMessage Parse(byte[] payload, int offset, int length, bool isError)
        {
            if (payload == null)
            {
                throw new FormatException("Invalid payload");
            }

            // On error, the byte at offset is the device's error code.
            if (isError)
            {
                return new GetExtraResponseMessage(payload[offset]);
            }

            // A success response must carry exactly one byte. For example, a length of 2 throws
            // FormatException.
            if (length != 1)
            {
                throw new FormatException("Invalid payload");
            }

            // Skip and Take produce a one-element sequence. If offset were past the end of the
            // buffer, the sequence would be empty and FirstOrDefault would make ExtraByte 0.
            return new GetExtraResponseMessage(payload.Skip(offset).Take(1));
        }

        private GetExtraResponseMessage(byte errorCode)
        {
            IsError = true;
            _errorCode = errorCode;
        }

        public GetExtraResponseMessage(IEnumerable<byte> extra)
        {
            IsError = false;
            ExtraByte = extra.FirstOrDefault();
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // X2 shows the byte as two upper-case hex digits, so a value of 10 prints as 0A.
            return $"{base.ToString()}, ExtraByte:{ExtraByte:X2}";
        }

        public byte ExtraByte { get; protected set; }

        /// <summary>
        /// A success message reports 0, while an error message reports the byte received with the
        /// error.
        /// </summary>
        public override byte ErrorCode
        {
            get
            {
                if (!IsError)
                {
                    return 0;
                }

                return _errorCode;
            }
        }

        public override byte Command => (byte)BleMessageCommand.GetExtra;

        /// <summary>
        /// Returns null, not an empty array, so response objects carry no outgoing payload.
        /// </summary>
        public override byte[] GetPayload()
        {
            return null;
        }

        #endregion

        #region Fields

        private readonly byte _errorCode;

        #endregion
    }
}
