using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp
{
    /// <summary>
    /// Represents a type for <see cref="Xml.Models.ProgramModel.ExceptionTypes" />.
    /// </summary>
    [Serializable]
    public enum ExceptionType
    {
        [XmlEnum("0")] ProgOn,
        [XmlEnum("1")] ProgOff,
        [XmlEnum("2")] Individual
    }
}
