/*
 * Earliest and latest sunrise and sunset found over a year.
 */
namespace AlnoNo.Core.Components.Astro
{
    public class AstroMinMax
    {
        public DayTime Sunrise { get; set; }

        public DayTime Sunset { get; set; }
    }
}
