using System;
using AlnoNo.Database.Entities;
using SQLite;

namespace AlnoNo.Database.Repositories
{
    /// <summary>
    /// The settings table in SQLite
    /// </summary>
    public class SettingRepository : ISettingRepository
    {
        private readonly Func<SQLiteConnection> _connection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">supplies the open database connection</param>
        public SettingRepository(Func<SQLiteConnection> connection)
        {
            _connection = connection;
        }

        /// <inheritdoc />
        public SettingEntity Get(string id)
        {
            // Find returns null when no row has this key.
            return _connection().Find<SettingEntity>(id);
        }

        /// <inheritdoc />
        public void Save(SettingEntity setting)
        {
            // The whole row with the same key is replaced, so there is one path for both new and
            // existing settings.
            _connection().InsertOrReplace(setting);
        }
    }
}
