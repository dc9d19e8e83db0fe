using System;
using AlnoNo.Database.Entities;
using AlnoNo.Database.Repositories;
using SQLite;

namespace AlnoNo.Database
{
    /// <summary>
    /// SQLite database in a file of the <see cref="IDatabaseSystem"/> folder
    /// </summary>
    public class DatabaseEngine : IDatabaseEngine
    {
        /// <summary>
        /// File name of the database within <see cref="IDatabaseSystem.Location"/>.
        /// </summary>
        public const string DatabaseFileName = "database.db";

        private readonly Lazy<SQLiteConnection> _connection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseSystem">folder of the database file</param>
        public DatabaseEngine(IDatabaseSystem databaseSystem)
        {
            DatabaseSystem = databaseSystem;
            // The file is opened only once, on first use. The repositories get a delegate, so
            // building them opens nothing.
            _connection = new Lazy<SQLiteConnection>(Open);
            Projects = new ProjectRepository(() => _connection.Value);
            Settings = new SettingRepository(() => _connection.Value);
        }

        /// <inheritdoc />
        public IProjectRepository Projects { get; }

        /// <inheritdoc />
        public ISettingRepository Settings { get; }

        /// <inheritdoc />
        public IDatabaseSystem DatabaseSystem { get; }

        /// <inheritdoc />
        public void Initialize()
        {
            // Forces the open and the table creation now rather than on the first query.
            _ = _connection.Value;
        }

        private SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(DatabaseSystem.GetDatabaseFullPath(DatabaseFileName));
            // CreateTable creates a missing table, so Open works on both a new file and an
            // existing one.
            connection.CreateTable<ProjectEntity>();
            connection.CreateTable<SettingEntity>();
            return connection;
        }
    }
}
