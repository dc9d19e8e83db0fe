/*
 * Holds the File element of an ARP project: its version, clock type, settings and channels. The
 * version is kept as a Version object, and the VersionText attribute reads and writes it as text.
 */
using System;
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp.Xml.Models
{
    [XmlRoot(ElementName = "File")]
    public class FileModel
    {
        /// <summary>
        /// The file version written by this software.
        /// </summary>
        public static readonly Version DefaultVersion = new Version(5, 0);

        [XmlIgnore]
        public Version Version { get; set; } = DefaultVersion;

        [XmlAttribute(AttributeName = "Version")]
        public string VersionText
        {
            // A null Version gives a null string, so no Version attribute is written.
            get => Version?.ToString();
            // Text that Version.TryParse rejects becomes 0.0 rather than an error. For example,
            // "5.0" gives 5.0, but "5" gives 0.0 because TryParse needs at least two parts.
            set => Version = Version.TryParse(value, out var version) ? version : new Version(0, 0);
        }

        [XmlAttribute(AttributeName = "ClockType")]
        public ClockType ClockType { get; set; }

        [XmlElement(ElementName = "Settings")]
        public SettingsModel Settings { get; set; } = new SettingsModel();

        [XmlElement(ElementName = "Channels")]
        public ChannelsModel Channels { get; set; } = new ChannelsModel();
    }
}
