namespace AlnoNo.Database
{
    /// <summary>
    /// Sort key of the project list
    /// </summary>
    public enum OrderBy
    {
        /// <summary>
        /// Holds no column mapping; callers pass the column as an expression.
        /// </summary>
        Date,
        Name,
        ClockType
    }
}
