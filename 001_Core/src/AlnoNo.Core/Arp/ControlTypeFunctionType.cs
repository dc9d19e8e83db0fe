using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents the control type function for channels ControlChannelTypex (where x=1,..,4) as stored in CDLArp.xml.
    /// </summary>
    [Serializable]
    public enum ControlTypeFunctionType
    {
        /// <summary>
        /// Aliases repeat the XML digit of their targets, so either name writes the same value.
        /// </summary>
        [XmlEnum("0")] Delta,
        [XmlEnum("1")] Extra,
        [XmlEnum("2")] Off,
        [XmlEnum("-1")] Unknown = -1,

        [XmlEnum("0")] DeltaDelay = Delta,
        [XmlEnum("-1")] Undefined = Unknown
    }
}
