/*
 * Stores a 24-bit number in three bytes, lowest byte first.
 */
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a timestamp with three bytes, used in Lexic I.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 3)]
    public struct TimestampExModel
    {
        internal byte Low;
        internal byte Mid;
        internal byte High;

        public int Value
        {
            // 70000 splits into High 1, Mid 17 and Low 112, since 65536 + 17 × 256 + 112 = 70000;
            // the setter drops bits above 24.
            get => (High << (8*2)) + (Mid << 8) + Low;
            set
            {
                High = (byte) (value >> (8*2));
                Mid = (byte) (value >> 8);
                Low = (byte) value;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}", Value);
        }
    }
}
