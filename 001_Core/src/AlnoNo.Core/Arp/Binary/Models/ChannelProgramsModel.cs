/*
 * Lays out one channel's program slots between two reserved blocks and reports how many slots are
 * in use.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Contains up to 28 configured <see cref="ProgramModel"/>s for a channel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 256)]
    public struct ChannelProgramsModel
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        internal byte[] Reserved1;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public ProgramModel[] Programs;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 76)]
        internal byte[] Reserved2;

        /// <summary>
        /// A slot counts as used when its type byte is nonzero, so both properties skip all-zero
        /// slots.
        /// </summary>
        public bool HasValidPrograms => Programs.Any(p => !p.TypeModel.None);
        public int ValidProgramCount => Programs.Count(p => !p.TypeModel.None);
    }
}
