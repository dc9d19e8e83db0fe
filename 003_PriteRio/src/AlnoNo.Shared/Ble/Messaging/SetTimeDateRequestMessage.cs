/*
 * Builds a Set Time Date request. The DateTime is encoded in six bytes, in the order hour, minute,
 * second, day, month and year minus 2000, which is the order GetTimeDateResponseMessage decodes.
 */
using System;
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SetTimeDateRequestMessage : BleMessage
    {
        #region Constructors

        public SetTimeDateRequestMessage(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        #endregion

        #region Overrides

        public DateTime DateTime { get; protected set; }

        public override byte ErrorCode => 0x00;

        public override byte Command => (byte)BleMessageCommand.SetTimeDate;

        /// <summary>
        /// Only whole seconds are sent, and the fractional part is dropped. The year byte holds the
        /// offset from 2000, so years 2000 to 2255 map to 0 to 255. Kind and time zone are not
        /// encoded.
        /// </summary>
        public override byte[] GetPayload()
        {
            return new[]
            {
                (byte)DateTime.Hour,
                (byte)DateTime.Minute,
                (byte)DateTime.Second,
                (byte)DateTime.Day,
                (byte)DateTime.Month,
                (byte)(DateTime.Year - 2000),
            };
        }

        #endregion
    }
}
