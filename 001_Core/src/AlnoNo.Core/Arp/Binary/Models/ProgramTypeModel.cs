/*
 * Decodes a program's one-byte type: bits 0 to 3 select channels 1 to 4, bit 4 marks an exception,
 * bits 5 and 6 hold Type0 and Type1, and bit 7 marks a period. Each setter rewrites only its own
 * bit and leaves the others as they were.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a program type (also known as control type function).
    /// See CObjEEPROM.cpp line 677ff in the original library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 1)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct ProgramTypeModel
    {
        internal byte Byte;

        /// <summary>
        /// Empty means the whole byte is zero, so any single set bit, even Type0 alone, makes the
        /// program non-empty; ChannelProgramsModel counts its used slots by this.
        /// </summary>
        public bool None => Byte == 0;

        public bool Ch1
        {
            get => BitHelper.IsBitSet(Byte, 0);
            set => Byte = (byte) BitHelper.SetBit(Byte, 0, value);
        }

        public bool Ch2
        {
            get => BitHelper.IsBitSet(Byte, 1);
            set => Byte = (byte) BitHelper.SetBit(Byte, 1, value);
        }

        public bool Ch3
        {
            get => BitHelper.IsBitSet(Byte, 2);
            set => Byte = (byte) BitHelper.SetBit(Byte, 2, value);
        }

        public bool Ch4
        {
            get => BitHelper.IsBitSet(Byte, 3);
            set => Byte = (byte) BitHelper.SetBit(Byte, 3, value);
        }

        public bool Exception
        {
            get => BitHelper.IsBitSet(Byte, 4);
            set => Byte = (byte) BitHelper.SetBit(Byte, 4, value);
        }

        public bool Type0
        {
            get => BitHelper.IsBitSet(Byte, 5);
            set => Byte = (byte) BitHelper.SetBit(Byte, 5, value);
        }

        public bool Type1
        {
            get => BitHelper.IsBitSet(Byte, 6);
            set => Byte = (byte) BitHelper.SetBit(Byte, 6, value);
        }

        public bool Period
        {
            get => BitHelper.IsBitSet(Byte, 7);
            set => Byte = (byte) BitHelper.SetBit(Byte, 7, value);
        }

        /// <summary>
        /// Provides dynamic information for debugging purposes in Visual Studio.
        /// </summary>
        public string DebuggerDisplay()
        {
            // Type0 and Type1 are left out of this text: byte 0x81 shows channel 1 and Period as
            // true, and the other channels and Exception as false.
            return None
                ? "Empty"
                : $"Channels: {Ch1},{Ch2},{Ch3},{Ch4}, Exception: {Exception}, Period: {Period}";
        }
    }
}
