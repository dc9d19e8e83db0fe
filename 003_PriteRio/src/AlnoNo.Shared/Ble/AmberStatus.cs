/*
 * Holds a device status snapshot: an error flag and error code, a one-hour-test flag and one
 * status value for each of two channels. It is a plain settable object, and the Newtonsoft.Json
 * import points to it being serialized as JSON.
 */
using Newtonsoft.Json;

namespace AlnoNo.Ble
{
    public class AmberStatus
    {
        #region Properties

        public bool IsError { get; set; }

        public bool IsOneHourTestActive { get; set; }

        public AmberChannelStatusType ChannelOneStatusType { get; set; }

        public AmberChannelStatusType ChannelTwoStatusType { get; set; }

        public byte ErrorCode { get; set; }

        #endregion
    }
}
