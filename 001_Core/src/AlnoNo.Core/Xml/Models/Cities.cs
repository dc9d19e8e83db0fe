/*
 * XML model of a Cities element; each City child element becomes one entry of CityList, which
 * starts empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AlnoNo.Core.Xml.Models
{
    [XmlRoot(ElementName = "Cities")]
    public class Cities
    {
        [XmlElement(ElementName = "City")]
        public List<City> CityList { get; set; } = new List<City>();
    }
}
