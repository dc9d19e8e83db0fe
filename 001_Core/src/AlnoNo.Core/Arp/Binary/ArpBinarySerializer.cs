/*
 * Converts between an EEPromModel and its raw bytes. Serialize and DeserializeFromBytes hand the
 * work to the Convert calls. The file and reader overloads read exactly
 * Marshal.SizeOf<EEPromModel>() bytes and pass them to DeserializeFromBytes.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AlnoNo.Core.Arp.Binary.Models;
using AlnoNo.Core.InteropServices;

namespace AlnoNo.Core.Arp.Binary
{
    /// <summary>
    /// Serializes and deserializes the binary representation of an ARP-File.
    /// </summary>
    public class ArpBinarySerializer
    {
        public byte[] Serialize(EEPromModel model)
        {
            return model.Convert();
        }

        public EEPromModel? DeserializeFromBytes(byte[] bytes)
        {
            return bytes.Convert<EEPromModel>();
        }

        public EEPromModel? DeserializeFromFile(string fileName)
        {
            // An empty path is rejected with ArgumentNullException too, not only null.
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException(nameof(fileName));

            using (var stream = File.OpenRead(fileName))
            using (var reader = new BinaryReader(stream))
                return DeserializeFromReader(reader);
        }

        public EEPromModel? DeserializeFromReader(BinaryReader reader)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));

            // At end of stream ReadBytes returns a shorter array, and that array is passed on
            // unchanged.
            var bytes = reader.ReadBytes(Marshal.SizeOf<EEPromModel>());

            return DeserializeFromBytes(bytes);
        }
    }
}
