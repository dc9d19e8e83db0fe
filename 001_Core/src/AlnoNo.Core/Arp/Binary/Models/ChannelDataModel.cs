/*
 * Wraps a channel's ProgramsModel and keeps its clock type in the first reserved byte of the first
 * week program.
 */
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Contains configured <see cref="ProgramsModel"/> for a channel.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 256)]
    public struct ChannelDataModel
    {
        public ProgramsModel Programs;

        public ClockType ClockType
        {
            get => (ClockType) Programs.ChannelWeekPrograms[0].Reserved1[0];
            set
            {
                // Only the low byte of the ushort enum fits, so D21DCFGPS (325) is written as 69
                // and reads back as D21Astro; the loop then zeroes the other reserved bytes.
                Programs.ChannelWeekPrograms[0].Reserved1[0] = (byte) value;
                for (var i = 1; i < Programs.ChannelWeekPrograms[0].Reserved1.Length; i++)
                    Programs.ChannelWeekPrograms[0].Reserved1[i] = 0;
            }
        }
    }
}
