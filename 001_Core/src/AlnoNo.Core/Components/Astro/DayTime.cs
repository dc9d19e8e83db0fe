/*
 * Earliest starts at MaxValue and Latest at MinValue, so the first compared value replaces both.
 */
using System;

namespace AlnoNo.Core.Components.Astro
{
    public class DayTime
    {
        public DayTime()
        {
            Earliest = DateTime.MaxValue;
            Latest = DateTime.MinValue;
        }

        public DateTime Earliest { get; set; }

        public DateTime Latest { get; set; }
    }
}
