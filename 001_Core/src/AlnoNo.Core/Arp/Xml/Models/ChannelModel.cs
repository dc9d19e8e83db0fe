using System.Collections.Generic;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp.Xml.Models
{
    [XmlRoot(ElementName = "Channel")]
    public class ChannelModel
    {
        /// <summary>
        /// 1-based position of this channel in the channel list; Normalize rewrites it from list
        /// order.
        /// </summary>
        [XmlAttribute(AttributeName = "Nr")]
        public int Nr { get; set; }

        /// <summary>
        /// The programs of this channel, one <see cref="ProgramsModel"/> per <see cref="ProgramType"/>.
        /// </summary>
        [XmlElement(ElementName = "Programs")]
        public List<ProgramsModel> Programs { get; set; } = new List<ProgramsModel>();
    }
}
