using AlnoNo.Database;
using System;
using System.IO;

namespace AlnoNo.Droid.Database
{
	/// <summary>
	/// Database assess and path implementation
	/// </summary>
	public class DatabaseSystem : IDatabaseSystem
	{
		/// <summary>
		/// Root physical directory for database files.
		/// </summary>
		public string Location { get; }


		/// <summary>
		/// Constructor
		/// </summary>
		public DatabaseSystem()
		{
			// Data within this folder is persisted and may be restored
			Location = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}


		/// <summary>
		/// Constructs a full file name to place within the database folder
		/// </summary>
		/// <param name="databaseFilename">file name, e.g. database.db</param>
		/// <returns>full path and file name</returns>
		public string GetDatabaseFullPath(string databaseFilename)
		{
			// An absolute databaseFilename replaces Location, because Path.Combine keeps only the
			// rooted part.
			return Path.Combine(Location, databaseFilename);
		}
	}
}
