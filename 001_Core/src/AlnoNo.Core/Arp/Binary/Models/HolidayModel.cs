using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents the holiday period with its program and mode.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 8)]
    public struct HolidayModel
    {
        /// <summary>
        /// Size = 8 is a minimum. The fields are laid out in this order and padded up to 8 bytes.
        /// </summary>
        public DateRangeModel Range;
        public byte Program;
        public byte Mode;
    }
}
