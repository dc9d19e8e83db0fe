/*
 * Three BCD bytes for hour, minute and second, printed with colons: bytes 0x18, 0x30 and 0x00
 * print "18:30:00".
 */
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a time (hours, minutes, seconds).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 3)]
    public struct TimeModel
    {
        public BCDModel Hour;
        public BCDModel Minute;
        public BCDModel Second;

        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", Hour, Minute, Second);
        }
    }
}
