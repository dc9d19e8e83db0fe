namespace AlnoNo.Core.Components
{
    /// <summary>
    /// Represents the days of the week, starting with monday.
    /// </summary>
    public enum Days
    {
        Monday = 0,
        Tuesday = 1,
        Wednesday = 2,
        Thursday = 3,
        Friday = 4,
        Saturday = 5,
        Sunday = 6,

        /// <summary>
        /// The aliases share the values above, so both names parse to and compare as the same day.
        /// </summary>
        Mon = Monday,
        Tue = Tuesday,
        Wed = Wednesday,
        Thu = Thursday,
        Fri = Friday,
        Sat = Saturday,
        Sun = Sunday
    }
}
