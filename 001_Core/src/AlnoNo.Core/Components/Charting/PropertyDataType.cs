namespace AlnoNo.Core.Components.Charting
{
    /// <summary>
    /// Represents the kind of data a <see cref="PropertyValue{TNumber}"/> holds.
    /// </summary>
    public enum PropertyDataType
    {
    }
}
