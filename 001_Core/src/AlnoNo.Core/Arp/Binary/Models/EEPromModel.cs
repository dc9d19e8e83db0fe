using System.Runtime.InteropServices;

namespace AlnoNo.Core.Arp.Binary.Models
{
    /// <summary>
    /// Represents the binary image of a clock's EEPROM: programs and settings, 3328 bytes (26 parts of 128 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct EEPromModel
    {
        /// <summary>
        /// Each quarter-offset array must hold exactly this many elements, because the marshaller
        /// rejects an embedded array of any other length.
        /// </summary>
        public const int QuarterCount = 4;

        /// <summary>
        /// The channel data fill the first 256 bytes. Pack = 1 and sequential layout make the field
        /// order below the byte order of the image, so moving or resizing a field shifts every
        /// later offset.
        /// </summary>
        public ChannelDataModel ChannelData;

        // see FormatVersion
        public byte FormatVersion;
        public byte ExpertModeActive;
        public byte ContingencyFlagActivated;
        public byte SyncFlagActivated;

        public SummertimeModel Summertime;

        public LengthModel Length;
        public byte LengthMinute;
        public WidthModel Width;
        public byte WidthMinute;

        // bit 7: west, bit 0..6: hours * 4 + minutes / 15
        public byte TimeZone;

        /// <summary>
        /// Example for the TimeZone byte above: 1:30 east is 1 * 4 + 30 / 15 = 6 (0x06), and 5:00
        /// west is 0x80 | 20 = 0x94.
        /// </summary>
        public HolidayModel Holiday;

        // on lux clocks mantissa and exponent of the thresholds on and off
        public BCDModel SunriseCorrectionFactor;
        public BCDModel SunsetCorrectionFactor;
        public BCDModel SunriseCorrectionFactor2;
        public BCDModel SunsetCorrectionFactor2;

        public byte SwitchDelay1;
        public byte SwitchDelay2;

        public byte OffsetType;
        public byte ChangeChannel;
        public byte ControlInputFunction;

        public TimestampExModel Delay;

        public byte CyclicActivate;
        public byte CyclicActivate2;
        public byte CyclicFlag;

        // format LexicII
        public TimeModel CyclicTime;
        public TimeModel CyclicOnTime;
        public TimeModel CyclicTime2;
        public TimeModel CyclicOnTime2;

        // format LexicI
        public TimestampModel CyclicTimestamp;
        public TimestampModel CyclicOnTimestamp;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = QuarterCount)]
        public SunriseSunsetQuarterOffsetsModel[] SunriseSunsetQuarterOffsets1;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = QuarterCount)]
        public SunriseSunsetQuarterOffsetsModel[] SunriseSunsetQuarterOffsets2;
    }
}
