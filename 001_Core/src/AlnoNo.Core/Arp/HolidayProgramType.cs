using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the type of holiday program as stored in CDLArp.xml.
    /// </summary>
    /// <remarks>
    /// Formerly named FunctionType.
    /// </remarks>
    [Serializable]
    public enum HolidayProgramType : byte
    {
        /// <summary>
        /// Values are explicit, so the XML digit and the byte value always agree.
        /// </summary>
        [XmlEnum("0")] SteadyOff = 0,
        [XmlEnum("1")] SteadyOn = 1,
        [XmlEnum("2")] Astro = 2
    }
}
