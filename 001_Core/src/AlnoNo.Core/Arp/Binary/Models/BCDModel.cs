/*
 * Holds one packed BCD byte as two four-bit digits, with Tens in bits 4 to 7 and Ones in bits 0 to
 * 3, and prints them tens first.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a value in BCD format (4-bit).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 1)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct BCDModel
    {
        internal byte Byte;

        public static readonly byte AlphaTime = 0xAA;
        public static readonly byte LuxAndTime = 0xBB;

        public byte Ones
        {
            get => (byte) BitHelper.GetBits(Byte, 0, 4);
            set => Byte = (byte) BitHelper.SetBits(Byte, 0, 4, value);
        }

        public byte Tens
        {
            get => (byte) BitHelper.GetBits(Byte, 4, 4);
            set => Byte = (byte) BitHelper.SetBits(Byte, 4, 4, value);
        }

        public override string ToString()
        {
            // No padding or range check is applied: byte 0x42 prints "42", and a nibble above 9
            // prints as two digits, so 0x1A gives "110".
            return string.Format("{0}{1}", Tens, Ones);
        }

        public string DebuggerDisplay()
        {
            return ToString() + " {" + GetType().Name + "}";
        }
    }
}
