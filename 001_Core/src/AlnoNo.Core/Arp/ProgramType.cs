using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the <see cref="Xml.Models.ProgramModel" />'s <see cref="Xml.Models.ProgramModel.ProgramType" />.
    /// </summary>
    [Serializable]
    public enum ProgramType
    {
        [XmlEnum("0")] Week,
        [XmlEnum("1")] Calendar,
        [XmlEnum("2")] Exception,

        /// <summary>
        /// Weekly equals Week; both read and write the digit 0.
        /// </summary>
        [XmlEnum("0")] Weekly = Week
    }
}
