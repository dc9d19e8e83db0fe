/*
 * Holds the channels of an ARP project as repeated Channel elements, which DranebexModel.Normalize
 * numbers 1-based in list order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp.Xml.Models
{
    [XmlRoot(ElementName = "Channels")]
    public class ChannelsModel
    {
        [XmlElement(ElementName = "Channel")]
        public List<ChannelModel> Channels { get; set; } = new List<ChannelModel>();
    }
}
