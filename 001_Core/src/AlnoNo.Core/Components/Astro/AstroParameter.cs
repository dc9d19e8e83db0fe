/*
 * Input for GetAstroMinMax: width and length in degrees, timezone in hours, offsets in minutes and
 * corrections passed unchanged to CalculateAstro, plus the summer-time window.
 */
using AlnoNo.Core.Arp;

namespace AlnoNo.Core.Components.Astro
{
    public class AstroParameter
    {
        public double Width { get; set; }

        public double Length { get; set; }

        public AstroSummer Summer { get; set; }

        public double TimeZone { get; set; }

        public double SunriseCorrection { get; set; }

        public double SunsetCorrection { get; set; }

        public double SunriseOffset { get; set; }

        public double SunsetOffset { get; set; }

        public OffsetType OffsetType { get; set; }
    }
}
