/*
 * Parses the Set Extra reply, which is one byte in both outcomes. The byte is stored as given, and
 * ErrorCode exposes it only when the reply is flagged as an error.
 */
using System;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SetExtraResponseMessage : BleMessage
    {
        #region Constructors

        public static BleMessage Parse(byte[] payload, int offset, int length, bool isError)
        {
            if (payload == null)
            {
                throw new FormatException("Invalid payload");
            }

            // Success and error replies must both be exactly one byte long.
            if (length != 1)
            {
                throw new FormatException("Invalid payload");
            }

            return new SetExtraResponseMessage(payload[offset], isError);
        }

        /// <summary>
        /// The byte is kept on success too, but nothing exposes it then, because ErrorCode returns
        /// 0 in that case.
        /// </summary>
        private SetExtraResponseMessage(byte errorCode, bool isError)
        {
            IsError = isError;
            _errorCode = errorCode;
        }

        #endregion

        #region Overrides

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

        public override byte Command => (byte)BleMessageCommand.SetExtra;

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
