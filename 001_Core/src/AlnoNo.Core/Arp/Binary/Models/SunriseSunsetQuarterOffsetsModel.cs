using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents the settings for sunrise and sunset quarter offsets.
    /// They shift a program for no more than 12 full hours in each direction.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 4)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct SunriseSunsetQuarterOffsetsModel
    {
        /// <summary>
        /// Each offset is a signed BCD hour byte followed by an unsigned BCD minute byte, sunrise
        /// first, then sunset.
        /// </summary>
        public BCDOffsetModel SunriseOffsetHour;
        public BCDModel SunriseOffsetMinute;
        public BCDOffsetModel SunsetOffsetHour;
        public BCDModel SunsetOffsetMinute;

        public string DebuggerDisplay()
        {
            // Hour byte 0x81 with minute byte 0x30 prints as "-01:30".
            return $"{GetType().Name}(Sunrise: {SunriseOffsetHour}:{SunriseOffsetMinute}, Sunset: {SunsetOffsetHour}:{SunsetOffsetMinute})";
        }
    }
}
