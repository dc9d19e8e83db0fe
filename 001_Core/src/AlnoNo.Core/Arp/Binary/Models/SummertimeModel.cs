using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents the configuration for Summertime / DST / ST.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 7)]
    public struct SummertimeModel
    {
        /// <summary>
        /// Seven bytes: the six-byte date range followed by one Type byte.
        /// </summary>
        public DateRangeModel Range;
        // bit: 0,..,6: Channel-2-config (00=off |01..06=+1/-1..6hrs |07=custom (see 174/17f)); 7: n/a
        public byte Type;

        public override string ToString()
        {
            // Type is printed as its raw number.
            return $"{Range} ({Type})";
        }
    }
}
