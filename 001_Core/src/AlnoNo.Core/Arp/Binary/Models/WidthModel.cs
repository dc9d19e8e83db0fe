/*
 * Holds a latitude in one byte: a seven-bit Value of 0 to 127, and the NorthSouth flag in bit 7.
 */
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a geographic latitude.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 1)]
    public struct WidthModel
    {
        internal byte Byte;

        public byte Value
        {
            get => (byte) BitHelper.GetBits(Byte, 0, 7);
            set => Byte = (byte) BitHelper.SetBits(Byte, 0, 7, value);
        }

        /// <summary>
        /// Writing NorthSouth leaves Value untouched, since each setter changes only its own bits.
        /// </summary>
        public byte NorthSouth
        {
            get => (byte) BitHelper.GetBits(Byte, 7, 1);
            set => Byte = (byte) BitHelper.SetBits(Byte, 7, 1, value);
        }
    }
}
