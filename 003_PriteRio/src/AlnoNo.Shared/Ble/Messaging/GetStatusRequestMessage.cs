/*
 * Builds the Get Status request, which has no parameters: its payload is an empty array and its
 * error code is 0.
 */
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class GetStatusRequestMessage : BleMessage
    {
        #region Overrides

        public override byte Command => (byte)BleMessageCommand.GetStatus;

        public override byte ErrorCode => 0x00;

        public override byte[] GetPayload()
        {
            return new byte[0];
        }

        #endregion
    }
}
