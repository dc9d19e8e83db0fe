namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents how a program's on or off time is given (see <see cref="DataConverter.ConvertAstro"/>).
    /// </summary>
    public enum Astro
    {
        /// <summary>A fixed time.</summary>
        None = 0,

        /// <summary>The astro time (sunrise or sunset).</summary>
        First = 1,

        /// <summary>Light (lux) and a time.</summary>
        Second = 2
    }
}
