namespace AlnoNo.Ble
{
    /// <summary>
    /// Represents the function of a channel (3 bits of the status byte).
    /// </summary>
    public enum AmberChannelStatusType : byte
    {
        /// <summary>
        /// Values are stored in 3 bits of the status byte, so members must stay within 0 to 7.
        /// </summary>
        Auto = 0,
        ForceOn = 1,
        TwicePerCycle = 2,
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit.
        /// </summary>
        _30MinutePerCycle = 3
    }
}
