using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents generic clock - specific and unique - types.
    ///
    /// Note that <see cref="ClockType.D21DCFGPS" />, <see cref="ClockType.D22DCFGPS" />,
    /// <see cref="ClockType.DY21DCFGPS" />, and <see cref="ClockType.DY22DCFGPS" />
    /// refer to the same timer types as the existing <see cref="ClockType.D21Astro" />,
    /// <see cref="ClockType.D22Astro" />, <see cref="ClockType.DY21" />, and
    /// <see cref="ClockType.DY22" /> items.
    /// </summary>
    /// <remarks>
    /// The type of <see cref="Xml.Models.FileModel.ClockType" /> still seems to be ushort.
    /// </remarks>
    [Serializable]
    public enum ClockType : ushort
    {
        /// <summary>
        /// The low byte is the base id and the high byte the variant. 325 is 0x145: base 69
        /// (D21Astro) with variant 1.
        /// </summary>
        [XmlEnum("0")] Unknown = 0,
        [XmlEnum("33")] D11 = 33,
        [XmlEnum("34")] D11Astro = 34,
        [XmlEnum("36")] DY11 = 36,
        [XmlEnum("48")] D21Lux = 48,
        [XmlEnum("49")] D11BLE = 49,
        [XmlEnum("50")] D11AstroBLE = 50,
        [XmlEnum("52")] DY11BLE = 52,
        [XmlEnum("65")] D21 = 65,
        [XmlEnum("67")] D22 = 67,
        [XmlEnum("69")] D21Astro = 69,
        [XmlEnum("70")] D22Astro = 70,
        [XmlEnum("72")] DY64 = 72,
        [XmlEnum("73")] DY21 = 73,
        [XmlEnum("74")] DY22 = 74,
        /// <summary>
        /// The DCF/GPS variants reuse their base type's XML text, so the XML text alone cannot tell
        /// 325 from 69.
        /// </summary>
        [XmlEnum("69")] D21DCFGPS = 325,
        [XmlEnum("70")] D22DCFGPS = 326,
        [XmlEnum("73")] DY21DCFGPS = 329,
        [XmlEnum("74")] DY22DCFGPS = 330,

        /// <summary>
        /// Aliases of 0. Enum.GetValues lists each as a separate entry equal to Unknown.
        /// </summary>
        [XmlEnum("0")] None = Unknown,
        [XmlEnum("0")] unknown = Unknown,
        [XmlEnum("0")] ARP_models = Unknown
    }
}
