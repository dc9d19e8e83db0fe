/*
 * Builds a Set Status request that packs the one-hour-test flag and both channel statuses into a
 * single byte. GetStatusResponseMessage and SetStatusResponseMessage read that byte back with the
 * same layout.
 */
using AlnoNo.Core.Ble.Messaging;

namespace AlnoNo.Ble.Messaging
{
    public class SetStatusRequestMessage : BleMessage
    {
        #region Constructors

        public SetStatusRequestMessage(bool isOneHourTestActive, AmberChannelStatusType channelOneStatusType, AmberChannelStatusType channelTwoStatusType = AmberChannelStatusType.Auto)
        {
            IsOneHourTestActive = isOneHourTestActive;
            ChannelOneStatusType = channelOneStatusType;
            ChannelTwoStatusType = channelTwoStatusType;
        }

        #endregion

        #region Overrides

        public bool IsOneHourTestActive { get; protected set; }

        public AmberChannelStatusType ChannelOneStatusType { get; protected set; }

        public AmberChannelStatusType ChannelTwoStatusType { get; protected set; }

        public override byte ErrorCode => 0x00;

        public override byte Command => (byte)BleMessageCommand.SetStatus;

        public override byte[] GetPayload()
        {
            // Channel one is placed in the low bits, channel two is shifted left by 3, and the
            // flag takes 0x80. For example, channel values 1 and 2 with the test active give 0x01
            // | 0x10 | 0x80 = 0x91.
            return new[] { (byte)((byte)ChannelOneStatusType | ((byte)ChannelTwoStatusType << 3) | (IsOneHourTestActive ? 0x80 : 0x00)) };
        }

        #endregion
    }
}
