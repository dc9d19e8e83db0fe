using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the daily change-control-type function for channel ChangeCanalx (where x=1..4) as stored in CDLArp.xml.
    /// </summary>
    [Serializable]
    public enum ChangeChannelType
    {
        [XmlEnum("0")] Passive,
        [XmlEnum("1")] Daily,
        [XmlEnum("2")] Weekly,
        [XmlEnum("-1")] Unknown = -1,

        /// <summary>
        /// Alias of Unknown with the same value and XML text, so either name serializes as -1.
        /// </summary>
        [XmlEnum("-1")] Undefined = Unknown
    }
}
