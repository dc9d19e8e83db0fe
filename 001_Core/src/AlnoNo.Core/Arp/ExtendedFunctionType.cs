namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the extended function type (0=n/a, 1=programmable hardware button, 2=antenna).
    /// </summary>
    public enum ExtendedFunctionType
    {
        None = 0,
        ProgrammableHardwareButton = 1,
        Antenna = 2,

        /// <summary>
        /// This is an alias of ProgrammableHardwareButton; both compare equal as 1.
        /// </summary>
        ThreeButtonControl = ProgrammableHardwareButton
    }
}
