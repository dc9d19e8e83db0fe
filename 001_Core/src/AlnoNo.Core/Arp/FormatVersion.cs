namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents a presumable timer language - according to the byte values.
    /// </summary>
    public enum FormatVersion : byte
    {
        Unknown = 0,
        /// <summary>
        /// Members follow the stored byte value, so they are not consecutive.
        /// </summary>
        LexicI = 1,
        LexicII = 4
    }
}
