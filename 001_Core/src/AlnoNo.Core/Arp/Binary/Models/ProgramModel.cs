using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents a program with its start and end settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi, Size = 16)]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public struct ProgramModel
    {
        /// <summary>
        /// Field order is the byte order of the 16-byte program record. The on part (date, week
        /// days, time) comes first, then the off part in the same layout.
        /// </summary>
        public ProgramTypeModel TypeModel;
        public BCDModel StartDay;
        public BCDModel StartMonth;
        public BCDModel StartYear;
        public WeekDayFlagsModel WeekDaysOn;
        public BCDModel HourOn;
        public BCDModel MinuteOn;
        public BCDModel SecondOn;
        public BCDModel EndDay;
        public BCDModel EndMonth;
        public BCDModel EndYear;
        public WeekDayFlagsModel WeekDaysOff;
        public BCDModel HourOff;
        public BCDModel MinuteOff;
        public BCDModel SecondOff;

        /// <summary>
        /// Provides dynamic information for debugging purposes in Visual Studio.
        /// </summary>
        public string DebuggerDisplay()
        {
            // Gives text such as ProgramModel(...), with the type model's own display text inside
            // the parentheses.
            return GetType().Name + "(" + TypeModel.DebuggerDisplay() + ")";
        }
    }
}
