/*
 * One day's date with sunrise and sunset as decimal hours.
 */
using System;

namespace AlnoNo.Core.Components.Astro
{
    public class AstroResult
    {
        public DateTime Date { get; set; }

        public double Sunrise { get; set; }

        public double Sunset { get; set; }
    }
}
