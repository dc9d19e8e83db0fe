using SQLite;

namespace AlnoNo.Database.Entities
{
    /// <summary>
    /// An application setting: a value under a key
    /// </summary>
    [Table("Settings")]
    public class SettingEntity
    {
        /// <summary>
        /// With the key as primary key there is only one row per key, which InsertOrReplace relies
        /// on.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        public string Value { get; set; }
    }
}
