/*
 * Builds a Set Extra request whose payload is the single extra byte, with error code 0.
 */
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SetExtraRequestMessage : BleMessage
    {
        #region Constructors

        public SetExtraRequestMessage(byte extraByte)
        {
            ExtraByte = extraByte;
        }

        #endregion

        #region Overrides

        public byte ExtraByte { get; protected set; }

        public override byte ErrorCode => 0x00;

        public override byte Command => (byte)BleMessageCommand.SetExtra;

        public override byte[] GetPayload()
        {
            // The payload is exactly one byte, matching the one-byte extra value that
            // GetExtraResponseMessage reads back.
            return new[] { ExtraByte };
        }

        #endregion
    }
}
