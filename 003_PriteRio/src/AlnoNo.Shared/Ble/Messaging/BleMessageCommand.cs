namespace AlnoNo.Ble.Messaging
{
    /// <summary>
    /// Represents the commands of the Amber protocol.
    /// </summary>
    public enum BleMessageCommand : byte
    {
        /// <summary>
        /// Values are the command bytes sent on the wire, so renumbering them breaks communication
        /// with devices.
        /// </summary>
        SendBinFile = 1,
        RecvBinFile = 2,
        SetStatus = 3,
        GetStatus = 4,
        SetTimeDate = 5,
        GetTimeDate = 6,
        SetExtra = 7,
        GetExtra = 8
    }
}
