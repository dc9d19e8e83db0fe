/*
 * Parses the Get Status response. Error responses keep their single byte as the error code.
 * Success responses unpack one status byte into the one-hour-test flag and two channel status
 * values, using the same bit layout that SetStatusRequestMessage packs. Both paths require the
 * length to be exactly 1.
 */
using System;
using AlnoNo.Core.Ble.Messaging;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Ble.Messaging
{
    public class GetStatusResponseMessage : BleMessage
    {
        #region Constructors

        public static GetStatusResponseMessage Parse(byte[] payload, int offset, int length, bool isError)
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

                // The single byte of an error response is stored as the error code, and the status
                // properties keep their defaults.
                return new GetStatusResponseMessage(payload[offset]);
            }

            if (length != 1)
            {
                throw new FormatException("Invalid payload");
            }

            // Layout: bits 0 to 2 hold channel one, bits 3 to 5 hold channel two, and bit 7 is the
            // one-hour-test flag. Bit 6 is not read. For example, 0x91 gives channel one = 1,
            // channel two = 2 and the flag set.
            var b = payload[offset];
            var isOneHourTestActive = BitHelper.GetBits(b, 7, 1) != 0;
            // The three bits are converted to byte and then to the enum. A value from 0 to 7
            // without a named member is kept as an unnamed enum value.
            var ch1 = (AmberChannelStatusType)(byte)BitHelper.GetBits(b, 0, 3);
            var ch2 = (AmberChannelStatusType)(byte)BitHelper.GetBits(b, 3, 3);

            return new GetStatusResponseMessage(isOneHourTestActive, ch1, ch2);
        }

        private GetStatusResponseMessage(byte errorCode)
        {
            IsError = true;
            _errorCode = errorCode;
        }

        /// <summary>
        /// The channel-two default of Auto applies only when a caller omits it. Parse always
        /// supplies both channels.
        /// </summary>
        private GetStatusResponseMessage(bool isOneHourTestActive, AmberChannelStatusType channelOneStatusType, AmberChannelStatusType channelTwoStatusType = AmberChannelStatusType.Auto)
        {
            IsError = false;
            IsOneHourTestActive = isOneHourTestActive;
            ChannelOneStatusType = channelOneStatusType;
            ChannelTwoStatusType = channelTwoStatusType;
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return base.ToString() + $", IsOneHourTestActive:{IsOneHourTestActive}, Ch1:{ChannelOneStatusType}, Ch2:{ChannelTwoStatusType}";
        }

        public bool IsOneHourTestActive { get; protected set; }

        public AmberChannelStatusType ChannelOneStatusType { get; protected set; }

        public AmberChannelStatusType ChannelTwoStatusType { get; protected set; }

        /// <summary>
        /// Returns 0 for a successful status and the device byte only for an error response.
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

        public override byte Command => (byte)BleMessageCommand.GetStatus;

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
