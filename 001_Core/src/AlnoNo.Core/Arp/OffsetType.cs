using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents a type for sunrise and sunset offsets.
    /// </summary>
    [Serializable]
    public enum OffsetType : byte
    {
        [XmlEnum("0")] Time,
        [XmlEnum("1")] Angle,

        /// <summary>
        /// Off, HoursMinutes and With2Or4Digits are all 0, so they cannot be told apart.
        /// </summary>
        [XmlEnum("0")] Off = Time,
        [XmlEnum("0")] HoursMinutes = Time,
        [XmlEnum("0")] With2Or4Digits = Time,
        [XmlEnum("1")] Twilight = Angle
    }
}
