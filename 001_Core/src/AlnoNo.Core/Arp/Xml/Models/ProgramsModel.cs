/*
 * Groups a channel's programs of one ProgramType. Normalize keeps one group per type, sorts the
 * groups by type and numbers the programs in list order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp.Xml.Models
{
    [XmlRoot(ElementName = "Programs")]
    public class ProgramsModel
    {
        [XmlAttribute(AttributeName = "Type")]
        public ProgramType Type { get; set; }

        [XmlElement(ElementName = "Program")]
        public List<ProgramModel> Programs { get; set; } = new List<ProgramModel>();
    }
}
