/*
 * Packs a signed two-digit value into one byte: Ones in bits 0 to 3, a three-bit Tens in bits 4 to
 * 6, and the sign in bit 7, so Tens tops out at 7.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a value and a sign in BCD format (3 bit value, 1 bit sign).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 1)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct BCDOffsetModel
    {
        internal byte Byte;

        public byte Ones
        {
            get => (byte) BitHelper.GetBits(Byte, 0, 4);
            set => Byte = (byte) BitHelper.SetBits(Byte, 0, 4, value);
        }

        public byte Tens
        {
            get => (byte) BitHelper.GetBits(Byte, 4, 3);
            set => Byte = (byte) BitHelper.SetBits(Byte, 4, 3, value);
        }

        public byte PlusMinus
        {
            get => (byte) BitHelper.GetBits(Byte, 7, 1);
            set => Byte = (byte) BitHelper.SetBits(Byte, 7, 1, value);
        }

        public override string ToString()
        {
            // A set sign bit prints a minus and a clear one a plus: byte 0x92 gives sign 1, Tens 1
            // and Ones 2, so "-12", while 0x05 gives "+05".
            return string.Format("{0}{1}{2}", PlusMinus > 0 ? "-" : "+", Tens, Ones);
        }

        public string DebuggerDisplay()
        {
            return ToString() + " {" + GetType().Name + "}";
        }
    }
}
