/*
 * Formats clock values with two-digit padding: 9, 5, 3 becomes "09:05:03", or "09:05" without
 * seconds.
 */
namespace AlnoNo.Components
{
    public class TextFormatter
    {
        public string FormatTime(int hours, int minutes, int seconds, bool includeSeconds)
        {
            return includeSeconds ? $"{hours:D2}:{minutes:D2}:{seconds:D2}" : $"{hours:D2}:{minutes:D2}";
        }

        public string FormatSeconds(int seconds)
        {
            // Only the seconds part with a leading colon, so 7 gives ":07".
            return $":{seconds:D2}";
        }
    }
}
