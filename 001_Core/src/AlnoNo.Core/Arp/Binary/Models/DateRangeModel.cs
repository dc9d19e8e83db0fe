/*
 * Stores a from date and a to date as six BCD bytes in day, month, year order.
 */
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a date range.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 6)]
    public struct DateRangeModel
    {
        public BCDModel FromDay;
        public BCDModel FromMonth;
        public BCDModel FromYear;
        public BCDModel ToDay;
        public BCDModel ToMonth;
        public BCDModel ToYear;

        public override string ToString()
        {
            // From bytes 0x31, 0x03 and 0x24 print as "24.03.31", year first.
            return string.Format("{0}.{1}.{2}-{3}.{4}.{5}", FromYear, FromMonth, FromDay, ToYear, ToMonth, ToDay);
        }
    }
}
