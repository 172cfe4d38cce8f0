/*
 * Bound connection settings, defaulting to SQLite with a relative database path.
 */
using Microsoft.Data.Sqlite;

namespace PeldeTor.Infra.Settings
{
	public class ConnectionStrings
	{
		public string Provider { get; set; } = "Sqlite";
		public string SqlServer { get; set; } = string.Empty;
		public string Sqlite { get; set; } = "Data Source=../Data/TCONNECT.db";

		public bool IsSqlite()
		{
			return string.Equals(Provider, "Sqlite", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// A relative Data Source is resolved against the working directory when that folder has
		/// one of the four names listed, and otherwise against AppContext.BaseDirectory. The result
		/// is stored back in Sqlite, so later calls find a rooted path and return it unchanged. For
		/// example, run from a folder named PeldeTor.API, ../Data/TCONNECT.db points to a Data
		/// folder beside PeldeTor.API.
		/// </summary>
		public string GetNormalizedSqliteConnectionString()
		{
			var builder = new SqliteConnectionStringBuilder(Sqlite);
			// An empty Data Source is returned as given.
			if (string.IsNullOrWhiteSpace(builder.DataSource))
			{
				return builder.ConnectionString;
			}

			if (!Path.IsPathRooted(builder.DataSource))
			{
				var dataSource = builder.DataSource;
				var currentDirectoryCandidate = Path.GetFullPath(dataSource, Directory.GetCurrentDirectory());
				var baseDirectoryCandidate = Path.GetFullPath(dataSource, AppContext.BaseDirectory);

				builder.DataSource = currentDirectoryCandidate;

				var currentDirectoryName = Path.GetFileName(Directory.GetCurrentDirectory());
				if (!string.Equals(currentDirectoryName, "PeldeTor.API", StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(currentDirectoryName, "PeldeTor.Servidor", StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(currentDirectoryName, "012_PeldeTor", StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(currentDirectoryName, "001_PeldeTorServidor", StringComparison.OrdinalIgnoreCase))
				{
					builder.DataSource = baseDirectoryCandidate;
				}

				Sqlite = builder.ConnectionString;
			}

			return builder.ConnectionString;
		}
	}
}
