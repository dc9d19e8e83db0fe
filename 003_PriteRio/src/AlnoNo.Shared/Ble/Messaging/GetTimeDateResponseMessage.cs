/*
 * Parses the Get Time Date response. An error response is a single error byte. A success response
 * is six bytes, in the order hour, minute, second, day, month and year offset from 2000, which are
 * assembled into a DateTime.
 */
using System;
using System.Linq;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class GetTimeDateResponseMessage : BleMessage
    {
        #region Constructors

        public static GetTimeDateResponseMessage Parse(byte[] payload, int offset, int length, bool isError)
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

                return new GetTimeDateResponseMessage(payload[offset]);
            }

            // Six bytes are needed because the constructor reads indexes 0 to 5 of the copied
            // slice.
            if (length != 6)
            {
                throw new FormatException("Invalid payload");
            }

            // ToArray copies the six bytes into a new array starting at 0, so the constructor can
            // index from 0 whatever the original offset was.
            return new GetTimeDateResponseMessage(payload.Skip(offset).Take(6).ToArray());
        }

        private GetTimeDateResponseMessage(byte errorCode)
        {
            IsError = true;
            _errorCode = errorCode;
        }

        private GetTimeDateResponseMessage(byte[] payload)
        {
            IsError = false;
            // The year is 2000 plus the byte, giving 2000 to 2255. Bytes 14, 30 and 5 at indexes 0
            // to 2 give the time 14:30:05. An out-of-range field, such as month 0 or hour 24,
            // makes the DateTime constructor throw ArgumentOutOfRangeException rather than
            // FormatException.
            DateTime = new DateTime(2000 + payload[5], payload[4], payload[3], payload[0], payload[1], payload[2]);
            _payload = payload;
        }

        private GetTimeDateResponseMessage(DateTime dateTime)
        {
            IsError = false;
            _payload = null;
            DateTime = dateTime;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // The u format writes a sortable yyyy-MM-dd HH:mm:ssZ string. The trailing Z is added
            // without converting the value to UTC.
            return base.ToString() + ", DateTime:" + DateTime.ToString("u");
        }

        public DateTime DateTime { get; protected set; }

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

        public override byte Command => (byte)BleMessageCommand.GetTimeDate;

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
        private readonly byte[] _payload;

        #endregion
    }
}
