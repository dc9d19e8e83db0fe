using AlnoNo.Database.Entities;

namespace AlnoNo.Database.Repositories
{
    /// <summary>
    /// The settings table: values under keys
    /// </summary>
    public interface ISettingRepository
    {
        /// <summary>
        /// The setting with the key <paramref name="id"/>, or null if there is none.
        /// </summary>
        SettingEntity Get(string id);

        /// <summary>
        /// Inserts the setting or replaces the one with the same key.
        /// </summary>
        void Save(SettingEntity setting);
    }
}
