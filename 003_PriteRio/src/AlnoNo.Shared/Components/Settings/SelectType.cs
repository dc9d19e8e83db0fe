namespace AlnoNo.Components.Settings
{
    /// <summary>
    /// How a setting is changed.
    /// </summary>
    public enum SelectType
    {
        None,
        Switch,
        MultiValue,
        Navigate,
        Readonly,
        Date,
        DateDayMonth,

        /// <summary>
        /// The aliases share values with the members above, so each alias compares equal to its
        /// base member.
        /// </summary>
        SelectValue = MultiValue,
        SelectDate = Date,
        SelectSunsetSunriseDate = DateDayMonth
    }
}
