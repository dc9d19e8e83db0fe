using AlnoNo.Database.Repositories;

namespace AlnoNo.Database
{
    /// <summary>
    /// The application database: its tables as repositories
    /// </summary>
    public interface IDatabaseEngine
    {
        /// <summary>
        /// The projects known to the application.
        /// </summary>
        IProjectRepository Projects { get; }

        /// <summary>
        /// Application settings as key/value pairs.
        /// </summary>
        ISettingRepository Settings { get; }

        /// <summary>
        /// The folder that holds the database and the project files.
        /// </summary>
        IDatabaseSystem DatabaseSystem { get; }

        /// <summary>
        /// Opens the database and creates the missing tables.
        /// </summary>
        void Initialize();
    }
}
