using System.Runtime.InteropServices;
using AlnoNo.Core.Arp.Binary.Models;

namespace AlnoNo.Core.Arp.Binary
{
    /// <summary>
    /// Contains the week, calendar and exception <see cref="ChannelProgramsModel"/>s of both channels.
    /// Single channel clocks with 56 week programs keep programs 29 to 56 in the second channel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ProgramsModel
    {
        /// <summary>
        /// Each of the three arrays must hold exactly this many elements to marshal. The image
        /// holds both week channels first, then both calendar channels, then both exception
        /// channels.
        /// </summary>
        public const int ChannelCount = 2;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ChannelCount)]
        public ChannelProgramsModel[] ChannelWeekPrograms;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ChannelCount)]
        public ChannelProgramsModel[] ChannelCalendarPrograms;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = ChannelCount)]
        public ChannelProgramsModel[] ChannelExceptionPrograms;
    }
}
