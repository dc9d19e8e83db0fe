/*
 * Stores a 15-bit length in two bytes, with Low in the first byte and the high seven bits in the
 * second; bit 7 of the second byte holds the EastWest flag.
 */
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a length in meters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 2)]
    public struct LengthModel
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        internal byte[] Bytes;

        public int Value
        {
            // Value spans 0 to 32767: setting 1000 stores High 3 and Low 232, since 3 × 256 + 232
            // = 1000.
            get => (High << 8) + Low;
            set
            {
                High = (byte) (value >> 8);
                Low = (byte) value;
            }
        }

        public byte Low
        {
            get => Bytes[0];
            set => Bytes[0] = value;
        }

        public byte High
        {
            get => (byte) BitHelper.GetBits(Bytes[1], 0, 7);
            set => Bytes[1] = (byte) BitHelper.SetBits(Bytes[1], 0, 7, value);
        }

        public byte EastWest
        {
            get => (byte) BitHelper.GetBits(Bytes[1], 7, 1);
            set => Bytes[1] = (byte) BitHelper.SetBits(Bytes[1], 7, 1, value);
        }
    }
}
