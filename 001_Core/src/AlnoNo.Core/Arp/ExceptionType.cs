/*
 * Three underlying values, each with several alias names. An alias shares both the number and the
 * XML text of its base member, so any alias serializes to the same "0", "1" or "2" and reads back
 * as that same value.
 */
using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents a type for <see cref="Xml.Models.ProgramModel.ExceptionType" />.
    /// </summary>
    [Serializable]
    public enum ExceptionType
    {
        [XmlEnum("0")] ProgOn,
        [XmlEnum("1")] ProgOff,
        [XmlEnum("2")] Individual,

        [XmlEnum("0")] ExceptionIncludes = ProgOn,
        [XmlEnum("1")] ExceptionExcludes = ProgOff,
        [XmlEnum("2")] ExceptionWithPeriod = Individual,
        [XmlEnum("1")] Away = ProgOff,
        [XmlEnum("0")] ProgramOn = ProgOn,
        [XmlEnum("1")] ProgramOff = ProgOff,
        [XmlEnum("2")] Setting = Individual,
        [XmlEnum("2")] Special = Individual,
        [XmlEnum("0")] NotOne = ProgOn,
        [XmlEnum("1")] NotHoliday = ProgOff
    }
}
