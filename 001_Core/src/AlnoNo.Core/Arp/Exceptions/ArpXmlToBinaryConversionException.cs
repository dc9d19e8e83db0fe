using System;

namespace AlnoNo.Core.Arp.Exceptions
{
    /// <summary>
    /// Represents an exception that occured during the conversion of an <see cref="Xml.Models.DranebexModel" />
    /// to a <see cref="Binary.Models.EEPromModel" />.
    /// </summary>
    public class ArpXmlToBinaryConversionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArpXmlToBinaryConversionException" /> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public ArpXmlToBinaryConversionException(string message)
            : base(message)
        {
        }
    }
}
