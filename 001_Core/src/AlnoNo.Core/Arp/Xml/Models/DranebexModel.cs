using System.Linq;
using System.Xml.Serialization;
using AlnoNo.Core.Arp.Xml.Extensions;
using AlnoNo.Core.Components;

namespace AlnoNo.Core.Arp.Xml.Models
{
    /// <summary>
    /// Root of an ARP project file (.arp / .prx2).
    /// </summary>
    [XmlRoot(ElementName = "ARP")]
    public class DranebexModel
    {
        [XmlElement(ElementName = "File")]
        public FileModel File { get; set; } = new FileModel();

        /// <summary>
        /// Legacy settings at root level, moved into <see cref="FileModel.Settings"/> when read.
        /// </summary>
        [XmlElement(ElementName = "Settings")]
        public SettingsModel Settings { get; set; }

        /// <summary>
        /// Derived from ClockType on every read and never written to the file.
        /// </summary>
        [XmlIgnore]
        public ClockSettings ClockSettings => File.ClockType.GetClockSettings();

        /// <summary>
        /// Completes missing lists, keeps one <see cref="ProgramsModel"/> per <see cref="ProgramType"/> in type order,
        /// numbers channels and programs 1-based in list order and gives movable programs their days to Easter.
        /// </summary>
        public void Normalize()
        {
            // Guards against a null Channels so the loops below always have a list to walk.
            File.Channels = File.Channels ?? new ChannelsModel();
            var channels = File.Channels.Channels;

            for (var channelIndex = 0; channelIndex < channels.Count; channelIndex++)
            {
                var channel = channels[channelIndex];
                channel.Nr = channelIndex + 1;
                channel.Programs = channel.Programs ?? new System.Collections.Generic.List<ProgramsModel>();

                // Adds each type from Week to Exception that is missing, so every type is present
                // afterwards; existing duplicates are kept.
                for (var type = ProgramType.Week; type <= ProgramType.Exception; type++)
                {
                    if (!channel.Programs.Any(p => p.Type == type))
                        channel.Programs.Add(new ProgramsModel { Type = type });
                }

                // OrderBy is stable, so lists of equal type keep their relative order.
                channel.Programs = channel.Programs.OrderBy(p => p.Type).ToList();

                foreach (var programs in channel.Programs)
                {
                    programs.Programs = programs.Programs ?? new System.Collections.Generic.List<ProgramModel>();
                    for (var programIndex = 0; programIndex < programs.Programs.Count; programIndex++)
                    {
                        var program = programs.Programs[programIndex];
                        program.Nr = programIndex + 1;
                        // ProgramType is not serialized, so it is restored here from the owning
                        // list.
                        program.ProgramType = programs.Type;
                        // Only programs with a nonzero FloatingHoliday and both months set get
                        // Easter offsets; all others keep the values read from the file.
                        if (program.FloatingHoliday != 0 && program.StartMonth > 0 && program.EndMonth > 0)
                        {
                            program.StartDaysToEastern = EasterDate.CalculateDayOffset(program.GetStartDate());
                            program.EndDaysToEastern = EasterDate.CalculateDayOffset(program.GetEndDate());
                        }
                    }
                }
            }
        }
    }
}
