/*
 * Maps the attributes of a "Settings" XML element one-to-one onto properties through
 * XmlSerializer, so each attribute name in the file must match the AttributeName given here, not
 * the C# property name. XmlSerializer builds the object with its parameterless constructor, which
 * runs the property initializers, and then overwrites only the attributes found in the document,
 * so the initializers act as the defaults for missing attributes. The XmlIgnore properties are
 * never written or read; they combine the stored day/month/year or hour/minute parts into DateTime
 * and TimeSpan values on each get. Clone gives callers a shallow copy to edit without touching the
 * original.
 */
using System;
using System.Xml.Serialization;
using AlnoNo.Core.Xml.Models;

namespace AlnoNo.Core.Arp.Xml.Models
{
    /// <summary>
    /// Root element name for serializing this class on its own; when embedded in another serialized
    /// type, the enclosing member's attributes decide the element name.
    /// </summary>
    [XmlRoot(ElementName = "Settings")]
    public class SettingsModel
    {
        [XmlAttribute(AttributeName = "LocationName")]
        public string LocationName { get; set; } = string.Empty;

        /// <summary>
        /// Enum-typed attributes are written as the enum member name, and reading a name that the
        /// enum does not define makes XmlSerializer throw, so renaming a member of ClockType or any
        /// other enum used below breaks existing files.
        /// </summary>
        [XmlAttribute(AttributeName = "ClockType")]
        public ClockType ClockType { get; set; }

        /// <summary>
        /// Kept as int rather than bool, so the attribute text is an integer and any value, not
        /// just 0 or 1, is accepted on read.
        /// </summary>
        [XmlAttribute(AttributeName = "ClockIsBasic")]
        public int ClockIsBasic { get; set; }

        [XmlAttribute(AttributeName = "ExpertModeActive")]
        public int ExpertModeActive { get; set; }

        [XmlAttribute(AttributeName = "LengthMinute")]
        public int LengthMinute { get; set; }

        /// <summary>
        /// Length and Width carry defaults (8 and 52) used when the attribute is absent; the
        /// numbers are only set here, not checked or converted.
        /// </summary>
        [XmlAttribute(AttributeName = "Length")]
        public int Length { get; set; } = 8;

        [XmlAttribute(AttributeName = "EastWest")]
        public int EastWest { get; set; }

        [XmlAttribute(AttributeName = "WidthMinute")]
        public int WidthMinute { get; set; }

        [XmlAttribute(AttributeName = "NorthSouth")]
        public int NorthSouth { get; set; }

        [XmlAttribute(AttributeName = "TimezoneEastWest")]
        public int TimezoneEastWest { get; set; }

        [XmlAttribute(AttributeName = "Width")]
        public int Width { get; set; } = 52;

        [XmlAttribute(AttributeName = "OffsetType")]
        public OffsetType OffsetType { get; set; }

        /// <summary>
        /// The property is spelled SummerTime but the XML name is "Summertime"; the attribute names
        /// must stay as they are for existing files to load.
        /// </summary>
        [XmlAttribute(AttributeName = "SummertimeType")]
        public SummerTimeType SummerTimeType { get; set; } = SummerTimeType.Europe;

        /// <summary>
        /// The PlusMinus, Hour and Minute parts of each offset are stored as separate integers and
        /// are not combined or validated anywhere in this class.
        /// </summary>
        [XmlAttribute(AttributeName = "SunriseOffsetPlusMinus")]
        public int SunriseOffsetPlusMinus { get; set; }

        [XmlAttribute(AttributeName = "SunriseOffsetMinute")]
        public int SunriseOffsetMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetPlusMinus")]
        public int SunsetOffsetPlusMinus { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetMinute")]
        public int SunsetOffsetMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetCorrectFactor")]
        public int SunsetCorrectFactor { get; set; }

        [XmlAttribute(AttributeName = "SunriseCorrectFactor")]
        public int SunriseCorrectFactor { get; set; }

        [XmlAttribute(AttributeName = "ControlInputFunction")]
        public ControlTypeFunctionType ControlInputFunction { get; set; }

        [XmlAttribute(AttributeName = "DelayHour")]
        public int DelayHour { get; set; }

        [XmlAttribute(AttributeName = "DelayMinute")]
        public int DelayMinute { get; set; }

        [XmlAttribute(AttributeName = "DelaySecond")]
        public int DelaySecond { get; set; }

        [XmlAttribute(AttributeName = "SyncFlagActivated")]
        public int SyncFlagActivated { get; set; }

        [XmlAttribute(AttributeName = "ContingencyFlagActivated")]
        public int ContingencyFlagActivated { get; set; }

        [XmlAttribute(AttributeName = "CyclicActivate")]
        public int CyclicActivate { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeHour")]
        public int CyclicTimeHour { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeMinute")]
        public int CyclicTimeMinute { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeSecond")]
        public int CyclicTimeSecond { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeHour")]
        public int CyclicOnTimeHour { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeMinute")]
        public int CyclicOnTimeMinute { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeSecond")]
        public int CyclicOnTimeSecond { get; set; }

        /// <summary>
        /// The holiday defaults yield, through HolidayFrom and HolidayTo, a range from day 1 of
        /// month 8 to day 31 of month 8 of the current year when none of these attributes is
        /// present.
        /// </summary>
        [XmlAttribute(AttributeName = "HolidayFromDay")]
        public int HolidayFromDay { get; set; } = 1;

        [XmlAttribute(AttributeName = "HolidayFromMonth")]
        public int HolidayFromMonth { get; set; } = 8;

        /// <summary>
        /// DateTime.Now.Year is evaluated when each instance is constructed, so two models built in
        /// different years get different defaults for this and the other year fields.
        /// </summary>
        [XmlAttribute(AttributeName = "HolidayFromYear")]
        public int HolidayFromYear { get; set; } = DateTime.Now.Year;

        [XmlAttribute(AttributeName = "HolidayToDay")]
        public int HolidayToDay { get; set; } = 31;

        [XmlAttribute(AttributeName = "HolidayToMonth")]
        public int HolidayToMonth { get; set; } = 8;

        [XmlAttribute(AttributeName = "HolidayToYear")]
        public int HolidayToYear { get; set; } = DateTime.Now.Year;

        [XmlAttribute(AttributeName = "HolidayShowProgram")]
        public HolidayProgramType HolidayShowProgram { get; set; }

        [XmlAttribute(AttributeName = "HolidayProgram")]
        public HolidayProgramType HolidayProgram { get; set; }

        [XmlAttribute(AttributeName = "HolidayMode")]
        public int HolidayMode { get; set; }

        /// <summary>
        /// Summer time day and month default to 0, which makes SummerTimeFrom and SummerTimeTo
        /// return their MinValue and MaxValue fallbacks until real values are set; both ends share
        /// the single SummerTimeYear.
        /// </summary>
        [XmlAttribute(AttributeName = "SummertimeFromDay")]
        public int SummerTimeFromDay { get; set; }

        [XmlAttribute(AttributeName = "SummertimeFromMonth")]
        public int SummerTimeFromMonth { get; set; }

        [XmlAttribute(AttributeName = "SummertimeToDay")]
        public int SummerTimeToDay { get; set; }

        [XmlAttribute(AttributeName = "SummertimeToMonth")]
        public int SummerTimeToMonth { get; set; }

        [XmlAttribute(AttributeName = "SummertimeYear")]
        public int SummerTimeYear { get; set; } = DateTime.Now.Year;

        [XmlAttribute(AttributeName = "TimezoneHour")]
        public int TimezoneHour { get; set; } = 1;

        [XmlAttribute(AttributeName = "TimezoneMinute")]
        public int TimezoneMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetHour")]
        public int SunsetOffsetHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseOffsetHour")]
        public int SunriseOffsetHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseEarlyYear")]
        public int SunriseEarlyYear { get; set; }

        [XmlAttribute(AttributeName = "SunriseEarlyMonth")]
        public int SunriseEarlyMonth { get; set; }

        [XmlAttribute(AttributeName = "SunriseEarlyDay")]
        public int SunriseEarlyDay { get; set; }

        [XmlAttribute(AttributeName = "SunriseEarlyHour")]
        public int SunriseEarlyHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseEarlyMinute")]
        public int SunriseEarlyMinute { get; set; }

        [XmlAttribute(AttributeName = "SunriseLateYear")]
        public int SunriseLateYear { get; set; }

        [XmlAttribute(AttributeName = "SunriseLateMonth")]
        public int SunriseLateMonth { get; set; }

        [XmlAttribute(AttributeName = "SunriseLateDay")]
        public int SunriseLateDay { get; set; }

        [XmlAttribute(AttributeName = "SunriseLateHour")]
        public int SunriseLateHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseLateMinute")]
        public int SunriseLateMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetEarlyYear")]
        public int SunsetEarlyYear { get; set; }

        [XmlAttribute(AttributeName = "SunsetEarlyMonth")]
        public int SunsetEarlyMonth { get; set; }

        [XmlAttribute(AttributeName = "SunsetEarlyDay")]
        public int SunsetEarlyDay { get; set; }

        [XmlAttribute(AttributeName = "SunsetEarlyHour")]
        public int SunsetEarlyHour { get; set; }

        [XmlAttribute(AttributeName = "SunsetEarlyMinute")]
        public int SunsetEarlyMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetLateYear")]
        public int SunsetLateYear { get; set; }

        [XmlAttribute(AttributeName = "SunsetLateMonth")]
        public int SunsetLateMonth { get; set; }

        [XmlAttribute(AttributeName = "SunsetLateDay")]
        public int SunsetLateDay { get; set; }

        [XmlAttribute(AttributeName = "SunsetLateHour")]
        public int SunsetLateHour { get; set; }

        [XmlAttribute(AttributeName = "SunsetLateMinute")]
        public int SunsetLateMinute { get; set; }

        [XmlAttribute(AttributeName = "NoSunrise")]
        public int NoSunrise { get; set; }

        [XmlAttribute(AttributeName = "NoSunset")]
        public int NoSunset { get; set; }

        /// <summary>
        /// Default used when the attribute is missing; only the stored string is kept here, with no
        /// path handling.
        /// </summary>
        [XmlAttribute(AttributeName = "FileNameAppointments")]
        public string FileNameAppointments { get; set; } = "Calendar";

        /// <summary>
        /// The unsuffixed Switch fields feed the Channel1 TimeSpan properties below, and the fields
        /// ending in 2 feed the Channel2 ones.
        /// </summary>
        [XmlAttribute(AttributeName = "SunriseSwitchEarlyHour")]
        public int SunriseSwitchEarlyHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchEarlyMinute")]
        public int SunriseSwitchEarlyMinute { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchLateHour")]
        public int SunriseSwitchLateHour { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchLateMinute")]
        public int SunriseSwitchLateMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchEarlyHour")]
        public int SunsetSwitchEarlyHour { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchEarlyMinute")]
        public int SunsetSwitchEarlyMinute { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchLateHour")]
        public int SunsetSwitchLateHour { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchLateMinute")]
        public int SunsetSwitchLateMinute { get; set; }

        [XmlAttribute(AttributeName = "SunriseOffsetPlusMinus2")]
        public int SunriseOffsetPlusMinus2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseOffsetHour2")]
        public int SunriseOffsetHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseOffsetMinute2")]
        public int SunriseOffsetMinute2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetPlusMinus2")]
        public int SunsetOffsetPlusMinus2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetHour2")]
        public int SunsetOffsetHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetOffsetMinute2")]
        public int SunsetOffsetMinute2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseCorrectFactor2")]
        public int SunriseCorrectFactor2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetCorrectFactor2")]
        public int SunsetCorrectFactor2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchEarlyHour2")]
        public int SunriseSwitchEarlyHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchEarlyMinute2")]
        public int SunriseSwitchEarlyMinute2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchLateHour2")]
        public int SunriseSwitchLateHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunriseSwitchLateMinute2")]
        public int SunriseSwitchLateMinute2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchEarlyHour2")]
        public int SunsetSwitchEarlyHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchEarlyMinute2")]
        public int SunsetSwitchEarlyMinute2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchLateHour2")]
        public int SunsetSwitchLateHour2 { get; set; }

        [XmlAttribute(AttributeName = "SunsetSwitchLateMinute2")]
        public int SunsetSwitchLateMinute2 { get; set; }

        [XmlAttribute(AttributeName = "ChangeChannel")]
        public ChangeChannelType ChangeChannel { get; set; }

        /// <summary>
        /// Thresholds are kept as text, not numbers, so whatever string the file holds is loaded
        /// unchanged and any parsing is left to the code that reads them.
        /// </summary>
        [XmlAttribute(AttributeName = "ThresholdOff")]
        public string ThresholdOff { get; set; } = "6";

        [XmlAttribute(AttributeName = "ThresholdOn")]
        public string ThresholdOn { get; set; } = "5";

        [XmlAttribute(AttributeName = "CyclicActivate2")]
        public int CyclicActivate2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeHour2")]
        public int CyclicTimeHour2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeMinute2")]
        public int CyclicTimeMinute2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicTimeSecond2")]
        public int CyclicTimeSecond2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeHour2")]
        public int CyclicOnTimeHour2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeMinute2")]
        public int CyclicOnTimeMinute2 { get; set; }

        [XmlAttribute(AttributeName = "CyclicOnTimeSecond2")]
        public int CyclicOnTimeSecond2 { get; set; }

        /// <summary>
        /// Default applied only when the attribute is absent from the file.
        /// </summary>
        [XmlAttribute(AttributeName = "SwitchDelay")]
        public int SwitchDelay { get; set; } = 90;

        /// <summary>
        /// Not part of the XML, so a freshly deserialized model has this unset until other code
        /// assigns it.
        /// </summary>
        [XmlIgnore]
        public AlnoNo.Core.Xml.Models.City LocationCity { get; set; }

        [XmlIgnore]
        public DateTime SummerTimeFrom
        {
            get
            {
                // The smallest of day, month and year is taken so that one test catches any part
                // being zero or negative; e.g. day 0 with month 3 returns DateTime.MinValue. Only
                // values of 0 or less are screened, so a month of 13 or a day past the month's end
                // reaches the DateTime constructor, which throws ArgumentOutOfRangeException.
                if (Math.Min(Math.Min(SummerTimeFromDay, SummerTimeFromMonth), SummerTimeYear) <= 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return new DateTime(SummerTimeYear, SummerTimeFromMonth, SummerTimeFromDay);
                }
            }
        }

        [XmlIgnore]
        public DateTime SummerTimeTo
        {
            get
            {
                if (Math.Min(Math.Min(SummerTimeToDay, SummerTimeToMonth), SummerTimeYear) <= 0)
                {
                    // An unset end falls back to MaxValue while an unset start falls back to
                    // MinValue, so with nothing configured the summer time range spans every date.
                    return DateTime.MaxValue;
                }
                else
                {
                    return new DateTime(SummerTimeYear, SummerTimeToMonth, SummerTimeToDay);
                }
            }
        }

        [XmlIgnore]
        public DateTime HolidayFrom
        {
            get
            {
                // Holiday fallbacks are the reverse of summer time: an unset start gives MaxValue
                // and an unset end gives MinValue, so a test of the form HolidayFrom <= d <=
                // HolidayTo matches no day at all. The same 0-or-less screening applies, and other
                // invalid day or month values make the constructor throw.
                if (Math.Min(Math.Min(HolidayFromDay, HolidayFromMonth), HolidayFromYear) <= 0)
                {
                    return DateTime.MaxValue;
                }
                else
                {
                    return new DateTime(HolidayFromYear, HolidayFromMonth, HolidayFromDay);
                }
            }
        }

        [XmlIgnore]
        public DateTime HolidayTo
        {
            get
            {
                // Checked separately from HolidayFrom, so one end can be valid while the other
                // falls back.
                if (Math.Min(Math.Min(HolidayToDay, HolidayToMonth), HolidayToYear) <= 0)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return new DateTime(HolidayToYear, HolidayToMonth, HolidayToDay);
                }
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunrise
        {
            get
            {
                // The TimeSpan constructor does not limit hours to 0-23 or minutes to 0-59; it
                // folds excess into larger units, so hour 0 with minute 90 gives 01:30, and
                // negative parts give a shorter or negative span instead of an error.
                return new TimeSpan(SunriseEarlyHour, SunriseEarlyMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunset
        {
            get
            {
                return new TimeSpan(SunsetEarlyHour, SunsetEarlyMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunriseChannel1
        {
            get
            {
                // Built from the channel 1 switch fields, separate from the EarlySunrise values
                // above, which come from the SunriseEarly fields.
                return new TimeSpan(SunriseSwitchEarlyHour, SunriseSwitchEarlyMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunsetChannel1
        {
            get
            {
                return new TimeSpan(SunsetSwitchEarlyHour, SunsetSwitchEarlyMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunriseChannel2
        {
            get
            {
                // Same composition as channel 1 but from the fields suffixed 2.
                return new TimeSpan(SunriseSwitchEarlyHour2, SunriseSwitchEarlyMinute2, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan EarlySunsetChannel2
        {
            get
            {
                return new TimeSpan(SunsetSwitchEarlyHour2, SunsetSwitchEarlyMinute2, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunrise
        {
            get
            {
                // Late counterpart of EarlySunrise; the two are computed independently, so nothing
                // here enforces that the late time is after the early one.
                return new TimeSpan(SunriseLateHour, SunriseLateMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunset
        {
            get
            {
                return new TimeSpan(SunsetLateHour, SunsetLateMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunriseChannel1
        {
            get
            {
                return new TimeSpan(SunriseSwitchLateHour, SunriseSwitchLateMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunsetChannel1
        {
            get
            {
                return new TimeSpan(SunsetSwitchLateHour, SunsetSwitchLateMinute, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunriseChannel2
        {
            get
            {
                // Channel 2 late sunrise, built from the fields suffixed 2 with the same unchecked
                // hour and minute folding.
                return new TimeSpan(SunriseSwitchLateHour2, SunriseSwitchLateMinute2, 0);
            }
        }

        [XmlIgnore]
        public TimeSpan LateSunsetChannel2
        {
            get
            {
                return new TimeSpan(SunsetSwitchLateHour2, SunsetSwitchLateMinute2, 0);
            }
        }

        /// <summary>
        /// MemberwiseClone copies each property's value: ints and enums are duplicated, strings are
        /// immutable so sharing them is harmless, and LocationCity is copied as it stands, so if
        /// City is a class the clone and the original point to the same City object. The computed
        /// properties need no copying because they are recalculated from the copied fields.
        /// </summary>
        public SettingsModel Clone()
        {
            return (SettingsModel)MemberwiseClone();
        }
    }
}
