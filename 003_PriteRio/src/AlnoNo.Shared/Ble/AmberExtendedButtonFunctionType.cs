namespace AlnoNo.Ble
{
    /// <summary>
    /// Represents the function of the programmable hardware button.
    /// </summary>
    public enum AmberExtendedButtonFunctionType : byte
    {
        /// <summary>
        /// None is 0, so a zeroed byte reads as no button function.
        /// </summary>
        None = 0,
        DetectMotion = 1,
        DetectAuto = 2,
        DetectBrightness = 3,
        ManualControl = 4
    }
}
