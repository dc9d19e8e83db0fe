using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the summer time rule of a clock. City codes "0", "1" and "2" map to <see cref="Europe"/>,
    /// <see cref="USA"/> and <see cref="Special"/>.
    /// </summary>
    [Serializable]
    public enum SummerTimeType : byte
    {
        [XmlEnum("0")] None = 0,
        [XmlEnum("1")] Europe = 1,
        [XmlEnum("2")] USA = 2,
        [XmlEnum("3")] Special = 3,

        /// <summary>
        /// A rule the user defines outside the offered ones; not offered for choice.
        /// </summary>
        [XmlEnum("4")] UserDefined = 4,

        /// <summary>
        /// Every alias equals its target's value and XML digit. For example, Automatic == Europe,
        /// so code cannot tell which name was used to set a field.
        /// </summary>
        [XmlEnum("0")] Other = None,
        [XmlEnum("1")] Automatic = Europe,
        [XmlEnum("1")] StartLastSundayInMarchEndLastSundayInOctober = Europe,
        [XmlEnum("2")] StartSecondSundayInMarchEndFirstSundayInNovember = USA,
        [XmlEnum("3")] Manual = Special,
        [XmlEnum("3")] Individually = Special
    }
}
