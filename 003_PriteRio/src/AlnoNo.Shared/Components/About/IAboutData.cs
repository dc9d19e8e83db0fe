namespace AlnoNo.Components.About
{
    /// <summary>
    /// An entry of the about page.
    /// </summary>
    public interface IAboutData
    {
        /// <summary>
        /// Together with Value, this forms one entry of the about page.
        /// </summary>
        string Name { get; }

        string Value { get; }
    }
}
