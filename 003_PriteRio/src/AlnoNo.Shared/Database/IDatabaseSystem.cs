namespace AlnoNo.Database
{
    /// <summary>
    /// Platform access to the folder that holds the database and the project files
    /// </summary>
    public interface IDatabaseSystem
    {
        /// <summary>
        /// Root physical directory for database files.
        /// </summary>
        string Location { get; }

        /// <summary>
        /// Constructs a full file name to place within the database folder
        /// </summary>
        /// <param name="databaseFilename">file name, e.g. database.db</param>
        /// <returns>full path and file name</returns>
        string GetDatabaseFullPath(string databaseFilename);
    }
}
