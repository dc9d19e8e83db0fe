/*
 * Parses the Set Time Date reply, which is one byte in both outcomes. That byte is read as a
 * status code on success and as an error code on failure, so at most one of StatusCode and
 * ErrorCode is non-zero.
 */
using System;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SetTimeDateResponseMessage : BleMessage
    {
        #region Constructors

        public static SetTimeDateResponseMessage Parse(byte[] payload, int offset, int length, bool isError)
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

                return new SetTimeDateResponseMessage(true, payload[offset]);
            }

            if (length != 1)
            {
                throw new FormatException("Invalid payload");
            }

            // A success reply still carries a byte, which is kept as the status code rather than
            // being discarded.
            return new SetTimeDateResponseMessage(false, payload[offset]);
        }

        /// <summary>
        /// One field serves both meanings, and IsError chooses which property exposes it.
        /// </summary>
        private SetTimeDateResponseMessage(bool isError, byte errorOrStatusCode)
        {
            IsError = isError;
            _errorOrStatusCode = errorOrStatusCode;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// For a success reply with byte 3, StatusCode is 3 and ErrorCode is 0. For an error reply
        /// with byte 3, the values are reversed.
        /// </summary>
        public byte StatusCode
        {
            get
            {
                if (!IsError)
                {
                    return _errorOrStatusCode;
                }

                return 0;
            }
        }

        public override byte ErrorCode
        {
            get
            {
                if (!IsError)
                {
                    return 0;
                }

                return _errorOrStatusCode;
            }
        }

        public override byte Command => (byte)BleMessageCommand.SetTimeDate;

        /// <summary>
        /// Returns null, not an empty array, so response objects carry no outgoing payload.
        /// </summary>
        public override byte[] GetPayload()
        {
            return null;
        }

        #endregion

        #region Fields

        private readonly byte _errorOrStatusCode;

        #endregion
    }
}
