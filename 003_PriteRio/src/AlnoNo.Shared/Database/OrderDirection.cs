namespace AlnoNo.Database
{
    /// <summary>
    /// Sort direction of a query
    /// </summary>
    public enum OrderDirection
    {
        /// <summary>
        /// Any value other than Asc sorts descending in ProjectRepository.
        /// </summary>
        Asc,
        Desc
    }
}
