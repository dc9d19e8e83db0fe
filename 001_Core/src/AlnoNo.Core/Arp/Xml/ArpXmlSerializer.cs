using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using AlnoNo.Core.Arp.Xml.Models;

namespace AlnoNo.Core.Arp.Xml
{
    /// <summary>
    /// XML serializer for arp .prx2 files.
    /// </summary>
    public class ArpXmlSerializer
    {
        /// <summary>
        /// A single empty namespace keeps XmlSerializer from adding xmlns:xsi and xmlns:xsd
        /// attributes to the root element.
        /// </summary>
        private static readonly XmlSerializerNamespaces EmptyXmlSerializerNamespaces =
            new XmlSerializerNamespaces(new[]
            {
                XmlQualifiedName.Empty
            });

        /// <summary>
        /// No XML declaration is written, so the output begins directly with the root element.
        /// </summary>
        private static readonly XmlWriterSettings DefaultXmlWriterSettings =
            new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
            };

        /// <summary>
        /// DTDs are refused and no external resources are resolved; a file that contains a DOCTYPE
        /// fails with an XmlException.
        /// </summary>
        private static readonly XmlReaderSettings SafeXmlReaderSettings =
            new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null,
            };

        private readonly XmlSerializer _xmlSerializer;

        /// <summary>
        /// Creates new instance of <see cref="ArpXmlSerializer"/>.
        /// </summary>
        public ArpXmlSerializer()
        {
            // Building an XmlSerializer is costly, so one is created per instance and reused for
            // every call.
            _xmlSerializer = new XmlSerializer(typeof(DranebexModel));
        }

        /// <summary>
        /// Deserializes the given file into a <see cref="DranebexModel"/>.
        /// </summary>
        /// <param name="fileName">Filename of file to deserialize from.</param>
        /// <returns>Returns the deserialized instance as <see cref="DranebexModel"/>.</returns>
        public DranebexModel DeserializeFromFile(string fileName)
        {
            // An empty name is rejected in the same way as null.
            if (String.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));

            using (var fileStream = File.OpenRead(fileName))
                return DeserializeFromStream(fileStream);
        }

        /// <summary>
        /// Deserializes the given from <see cref="TextReader"/> into a <see cref="DranebexModel"/>.
        /// </summary>
        /// <param name="reader"><see cref="TextReader"/> to deserialize from.</param>
        /// <returns>Returns the deserialized instance as <see cref="DranebexModel"/>.</returns>
        public DranebexModel DeserializeFromReader(TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            using (var xmlReader = XmlReader.Create(reader, SafeXmlReaderSettings))
                return Patch(_xmlSerializer.Deserialize(xmlReader) as DranebexModel);
        }

        /// <summary>
        /// Deserializes the given from <see cref="Stream"/> into a <see cref="DranebexModel"/>.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to deserialize from.</param>
        /// <returns>Returns the deserialized instance as <see cref="DranebexModel"/>.</returns>
        public DranebexModel DeserializeFromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            
            using (var xmlReader = XmlReader.Create(stream, SafeXmlReaderSettings))
            {
                // Every read path ends in Patch, so callers always get Settings under File and
                // ProgramType filled in.
                return Patch(_xmlSerializer.Deserialize(xmlReader) as DranebexModel);
            }
        }

        /// <summary>
        /// Serializes the given <see cref="DranebexModel"/> to file.
        /// </summary>
        /// <param name="fileName">File path of file.</param>
        /// <param name="alphasoftModel"><see cref="DranebexModel"/> to serialize.</param>
        public void SerializeToFile(DranebexModel alphasoftModel, string fileName)
        {
            if (alphasoftModel == null)
                throw new ArgumentNullException(nameof(alphasoftModel));

            if (String.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));

            // An existing file is overwritten.
            using (var text = new StreamWriter(fileName))
                SerializeToWriter(alphasoftModel, text);
        }

        /// <summary>
        /// Serializes the given <see cref="DranebexModel"/> to <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="alphasoftModel"><see cref="DranebexModel"/> to serialize.</param>
        /// <param name="writer"><see cref="TextWriter"/> to write serialized <see cref="DranebexModel"/>.</param>
        public void SerializeToWriter(DranebexModel alphasoftModel, TextWriter writer)
        {
            if (alphasoftModel == null)
                throw new ArgumentNullException(nameof(alphasoftModel));
            
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));

            using (var xmlWriter = XmlWriter.Create(writer, DefaultXmlWriterSettings))
                _xmlSerializer.Serialize(xmlWriter, alphasoftModel, EmptyXmlSerializerNamespaces);
        }

        /// <summary>
        /// Settings read at the root are moved under File and cleared at the root, so they live in
        /// one place only. This assumes that File, its Channels and each channel's Programs are
        /// present.
        /// </summary>
        private DranebexModel Patch(DranebexModel alphasoftModel)
        {
            if (alphasoftModel.Settings != null)
            {
                alphasoftModel.File.Settings = alphasoftModel.Settings;
                alphasoftModel.Settings = null;
            }

            // Fill type from ProgramsModel into each of its ProgramModels
            foreach (var programModel in alphasoftModel.File.Channels.Channels.SelectMany(c => c.Programs))
            foreach (var model in programModel.Programs)
                model.ProgramType = programModel.Type;

            return alphasoftModel;
        }
    }
}
