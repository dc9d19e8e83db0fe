/*
 * Holds one switching program as XML attributes: its number, exception data, Easter offsets for
 * movable programs, start and end date, per-weekday on and off values, astro settings and on and
 * off times. ProgramType is not written to XML. DranebexModel.Normalize sets it from the owning
 * ProgramsModel, and also renumbers the program and recomputes its Easter offsets. Clone and
 * Update copy values between instances.
 */
using System.Xml.Serialization;

namespace AlnoNo.Core.Arp.Xml.Models
{
    [XmlRoot(ElementName = "Program")]
    public class ProgramModel
    {
        [XmlAttribute(AttributeName = "Nr")]
        public int Nr { get; set; }

        [XmlAttribute(AttributeName = "Agreed")]
        public int Agreed { get; set; }

        /// <summary>
        /// The type of the <see cref="ProgramsModel"/> holding this program.
        /// </summary>
        [XmlIgnore]
        public ProgramType ProgramType { get; set; }

        [XmlAttribute(AttributeName = "ExceptionType")]
        public ExceptionType ExceptionType { get; set; }

        [XmlAttribute(AttributeName = "Period")]
        public int Period { get; set; }

        /// <summary>
        /// A non-zero value is the condition under which Normalize recomputes StartDaysToEastern
        /// and EndDaysToEastern.
        /// </summary>
        [XmlAttribute(AttributeName = "FloatingHoliday")]
        public int FloatingHoliday { get; set; }

        /// <summary>
        /// Normalize sets this value and EndDaysToEastern from the start and end dates, but only
        /// when FloatingHoliday is non-zero and StartMonth and EndMonth are both above zero.
        /// Otherwise the value read from the file stays.
        /// </summary>
        [XmlAttribute(AttributeName = "StartDaysToEastern")]
        public short StartDaysToEastern { get; set; }

        [XmlAttribute(AttributeName = "EndDaysToEastern")]
        public short EndDaysToEastern { get; set; }

        [XmlAttribute(AttributeName = "StartDay")]
        public int StartDay { get; set; }

        /// <summary>
        /// A month of 0 blocks the Easter offset calculation in Normalize, so a movable program
        /// with no months keeps its stored offsets.
        /// </summary>
        [XmlAttribute(AttributeName = "StartMonth")]
        public int StartMonth { get; set; }

        [XmlAttribute(AttributeName = "StartYear")]
        public int StartYear { get; set; }

        [XmlAttribute(AttributeName = "EndDay")]
        public int EndDay { get; set; }

        [XmlAttribute(AttributeName = "EndMonth")]
        public int EndMonth { get; set; }

        [XmlAttribute(AttributeName = "EndYear")]
        public int EndYear { get; set; }

        [XmlAttribute(AttributeName = "MonOn")]
        public int MonOn { get; set; }

        [XmlAttribute(AttributeName = "TueOn")]
        public int TueOn { get; set; }

        [XmlAttribute(AttributeName = "WedOn")]
        public int WedOn { get; set; }

        [XmlAttribute(AttributeName = "ThuOn")]
        public int ThuOn { get; set; }

        [XmlAttribute(AttributeName = "FriOn")]
        public int FriOn { get; set; }

        [XmlAttribute(AttributeName = "SatOn")]
        public int SatOn { get; set; }

        [XmlAttribute(AttributeName = "SunOn")]
        public int SunOn { get; set; }

        [XmlAttribute(AttributeName = "MonOff")]
        public int MonOff { get; set; }

        [XmlAttribute(AttributeName = "TueOff")]
        public int TueOff { get; set; }

        [XmlAttribute(AttributeName = "WedOff")]
        public int WedOff { get; set; }

        [XmlAttribute(AttributeName = "ThuOff")]
        public int ThuOff { get; set; }

        [XmlAttribute(AttributeName = "FriOff")]
        public int FriOff { get; set; }

        [XmlAttribute(AttributeName = "SatOff")]
        public int SatOff { get; set; }

        [XmlAttribute(AttributeName = "SunOff")]
        public int SunOff { get; set; }

        [XmlAttribute(AttributeName = "AstroOn")]
        public int AstroOn { get; set; }

        [XmlAttribute(AttributeName = "AstroOff")]
        public int AstroOff { get; set; }

        /// <summary>
        /// Each time is split into separate hour, minute and second attributes, and this class
        /// checks none of their ranges.
        /// </summary>
        [XmlAttribute(AttributeName = "HourOn")]
        public int HourOn { get; set; }

        [XmlAttribute(AttributeName = "MinuteOn")]
        public int MinuteOn { get; set; }

        [XmlAttribute(AttributeName = "SecondOn")]
        public int SecondOn { get; set; }

        [XmlAttribute(AttributeName = "HourOff")]
        public int HourOff { get; set; }

        [XmlAttribute(AttributeName = "MinuteOff")]
        public int MinuteOff { get; set; }

        [XmlAttribute(AttributeName = "SecondOff")]
        public int SecondOff { get; set; }

        /// <summary>
        /// Returns a copy of this program; a copy made as a new program has no number yet.
        /// </summary>
        public ProgramModel Clone(bool asNewProgram)
        {
            // MemberwiseClone copies every property's value, including ProgramType and the Easter
            // offsets.
            var clone = (ProgramModel)MemberwiseClone();
            // A copy made as a new program gets Nr 0, which is below the 1-based numbers Normalize
            // assigns by list position. The copy therefore carries no number until a list is
            // normalized.
            if (asNewProgram)
            {
                clone.Nr = 0;
            }
            return clone;
        }

        /// <summary>
        /// Takes over all values of the given program.
        /// </summary>
        public void Update(ProgramModel programModel)
        {
            // Reflection copies every public property, including Nr and the XML-ignored
            // ProgramType, so this program also takes over the source's number. Every public
            // property needs a setter, or SetValue throws. A null programModel makes GetValue
            // throw before anything is copied.
            foreach (var property in typeof(ProgramModel).GetProperties())
            {
                property.SetValue(this, property.GetValue(programModel));
            }
        }
    }
}
