using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a timestamp with two bytes, used for on and off times in Lexic I.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 2)]
    public struct TimestampModel
    {
        internal byte Low;
        internal byte High;

        public int Value
        {
            // Little-endian: bytes 0x34, 0x12 give 0x1234 (4660).
            get => (High << 8) + Low;
            set
            {
                // Only the low 16 bits survive, so 0x12345 is stored as 0x2345.
                High = (byte) (value >> 8);
                Low = (byte) value;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", Value);
        }
    }
}
