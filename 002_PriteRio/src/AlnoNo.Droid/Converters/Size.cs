/*
 * Two size options, Normal and Large, with Normal as the default value.
 */
namespace AlnoNo.Droid.Converters
{
    public enum Size
    {
        Normal,
        Large
    }
}
