/*
 * Packs seven day flags into one byte, Monday in bit 0 through Sunday in bit 6; no property here
 * reads or writes bit 7.
 */
using System.Runtime.InteropServices;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Stores boolean flags for each week day in a single byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 1)]
    public struct WeekDayFlagsModel
    {
        internal byte Byte;

        /// <summary>
        /// Each setter changes only its own bit, so days can be set one by one: 0x1F means Monday
        /// to Friday, 0x60 means Saturday and Sunday, and 0x7F means every day.
        /// </summary>
        public bool IsMonday
        {
            get => BitHelper.IsBitSet(Byte, 0);
            set => Byte = (byte) BitHelper.SetBit(Byte, 0, value);
        }

        public bool IsTuesday
        {
            get => BitHelper.IsBitSet(Byte, 1);
            set => Byte = (byte) BitHelper.SetBit(Byte, 1, value);
        }

        public bool IsWednesday
        {
            get => BitHelper.IsBitSet(Byte, 2);
            set => Byte = (byte) BitHelper.SetBit(Byte, 2, value);
        }

        public bool IsThursday
        {
            get => BitHelper.IsBitSet(Byte, 3);
            set => Byte = (byte) BitHelper.SetBit(Byte, 3, value);
        }

        public bool IsFriday
        {
            get => BitHelper.IsBitSet(Byte, 4);
            set => Byte = (byte) BitHelper.SetBit(Byte, 4, value);
        }

        public bool IsSaturday
        {
            get => BitHelper.IsBitSet(Byte, 5);
            set => Byte = (byte) BitHelper.SetBit(Byte, 5, value);
        }

        /// <summary>
        /// Sunday sits in the highest day bit, unlike week numberings that start on Sunday.
        /// </summary>
        public bool IsSunday
        {
            get => BitHelper.IsBitSet(Byte, 6);
            set => Byte = (byte) BitHelper.SetBit(Byte, 6, value);
        }
    }
}
