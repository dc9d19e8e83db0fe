namespace AlnoNo.Core.Components
{
    /// <summary>
    /// A section of a chart bar: its length and whether it is on and astro.
    /// </summary>
    public class ChartValue
    {
        /// <summary>
        /// Value is a length, not a position: the provider yields sections end to end, so each one
        /// starts where the previous one ended.
        /// </summary>
        public ChartValue(double value, bool isOn, bool isAstro)
        {
            Value = value;
            IsOn = isOn;
            IsAstro = isAstro;
        }

        public double Value { get; }

        public bool IsOn { get; }

        public bool IsAstro { get; }
    }
}
