/*
 * XML model of a Country element: its Name attribute and its nested Cities element, which starts
 * empty. ToString shows the name.
 */
using System.Xml.Serialization;

namespace AlnoNo.Core.Xml.Models
{
    [XmlRoot(ElementName = "Country")]
    public class Country
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "Cities")]
        public Cities Cities { get; set; } = new Cities();

        public override string ToString()
        {
            return Name;
        }
    }
}
