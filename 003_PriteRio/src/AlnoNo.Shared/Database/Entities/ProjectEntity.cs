using System;
using SQLite;

namespace AlnoNo.Database.Entities
{
    /// <summary>
    /// A project: its name and the .arp file that holds it
    /// </summary>
    [Table("Projects")]
    public class ProjectEntity
    {
        /// <summary>
        /// Id 0 marks an unsaved project. SQLite assigns the id on insert, and
        /// ProjectRepository.Save depends on this.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// File name within <see cref="IDatabaseSystem.Location"/>.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// A <see cref="AlnoNo.Core.Arp.ClockType"/> code.
        /// </summary>
        public int ClockType { get; set; }

        /// <summary>
        /// Time of the last save (UTC).
        /// </summary>
        public DateTime Updated { get; set; }
    }
}
