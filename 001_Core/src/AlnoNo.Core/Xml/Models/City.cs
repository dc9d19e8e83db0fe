/*
 * XML model of one city, read entirely from attributes. Latitude, longitude and time zone are each
 * split into whole degrees or hours, minutes and a direction flag. Latitude and Longitude combine
 * these parts into signed decimal degrees.
 */
using System.Xml.Serialization;

namespace AlnoNo.Core.Xml.Models
{
    /// <summary>
    /// A location with its geographic position, time zone and summer time rule.
    /// </summary>
    [XmlRoot(ElementName = "City")]
    public class City
    {
        [XmlAttribute(AttributeName = "Id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Summer time code: "0" Europe, "1" USA, "2" individually (see the Summertime dates), else none.
        /// </summary>
        [XmlAttribute(AttributeName = "SummertimeType")]
        public string SummertimeType { get; set; }

        [XmlAttribute(AttributeName = "SummertimeFromDay")]
        public int SummertimeFromDay { get; set; }

        [XmlAttribute(AttributeName = "SummertimeFromMonth")]
        public int SummertimeFromMonth { get; set; }

        [XmlAttribute(AttributeName = "SummertimeToDay")]
        public int SummertimeToDay { get; set; }

        [XmlAttribute(AttributeName = "SummertimeToMonth")]
        public int SummertimeToMonth { get; set; }

        [XmlAttribute(AttributeName = "Width")]
        public int Width { get; set; }

        /// <summary>
        /// Minutes of latitude, added as WidthMinute / 60 degrees; for example, Width 48,
        /// WidthMinute 30 and NorthSouth 0 give a Latitude of 48.5.
        /// </summary>
        [XmlAttribute(AttributeName = "WidthMinute")]
        public int WidthMinute { get; set; }

        /// <summary>
        /// Any nonzero value means south, and Latitude then negates the whole sum.
        /// </summary>
        [XmlAttribute(AttributeName = "NorthSouth")]
        public int NorthSouth { get; set; }

        [XmlAttribute(AttributeName = "Length")]
        public int Length { get; set; }

        /// <summary>
        /// Minutes of longitude; for example, Length 11, LengthMinute 15 and EastWest 1 give a
        /// Longitude of -11.25.
        /// </summary>
        [XmlAttribute(AttributeName = "LengthMinute")]
        public int LengthMinute { get; set; }

        /// <summary>
        /// Any nonzero value means west, and Longitude then negates the whole sum.
        /// </summary>
        [XmlAttribute(AttributeName = "EastWest")]
        public int EastWest { get; set; }

        /// <summary>
        /// The time zone offset is kept as hour, minute and direction flag exactly as read; nothing
        /// in this class combines them into one value.
        /// </summary>
        [XmlAttribute(AttributeName = "TimezoneHour")]
        public int TimezoneHour { get; set; }

        [XmlAttribute(AttributeName = "TimezoneMinute")]
        public int TimezoneMinute { get; set; }

        [XmlAttribute(AttributeName = "TimezoneEastWest")]
        public int TimezoneEastWest { get; set; }

        /// <summary>
        /// Latitude in degrees, south negative.
        /// </summary>
        [XmlIgnore]
        public double Latitude => (NorthSouth != 0 ? -1 : 1) * (Width + WidthMinute / 60.0);

        /// <summary>
        /// Longitude in degrees, west negative.
        /// </summary>
        [XmlIgnore]
        public double Longitude => (EastWest != 0 ? -1 : 1) * (Length + LengthMinute / 60.0);

        /// <summary>
        /// XmlIgnore keeps this flag and the next one out of the XML, so their values exist only in
        /// memory.
        /// </summary>
        [XmlIgnore]
        public bool IsDefaultLocation { get; set; }

        [XmlIgnore]
        public bool IsCurrentLocation { get; set; }

        /// <summary>
        /// Returns Name, so code that shows the object as text, such as a list adapter, displays
        /// the city name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
