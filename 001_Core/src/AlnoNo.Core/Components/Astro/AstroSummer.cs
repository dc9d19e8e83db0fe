/*
 * Summer-time window running from Start up to End.
 */
using System;

namespace AlnoNo.Core.Components.Astro
{
    public class AstroSummer
    {
        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
