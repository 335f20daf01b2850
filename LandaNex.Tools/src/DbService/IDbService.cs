/*
 * Database service contract covering connection creation and pool clearing, database and table
 * creation, command execution, version checks and backup access for one ServerTypes backend.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
	public interface IDbService
	{
		void ClearAllPools();

		HibernateSettings GetHibernateSettings();

		IDbConnection CreateConnection();

		/// <summary>
		/// doCreateDb may be null; the result separates tables created by this call from tables
		/// that already existed.
		/// </summary>
		DbCreationResult CreateDbIfNotExists(string[] createDbTablesCommands, [CanBeNull] Func<bool> doCreateDb);

		/// <summary>
		/// Unlike CreateDbIfNotExists, takes no table commands and returns nothing.
		/// </summary>
		void CreateDbEmptyIfNotExists(Func<bool> doCreateDb);

		void ExecuteCommands(IDbConnection connection, IEnumerable<string> commands);

		/// <summary>
		/// Both the connection and the command text must be non-null here, unlike in
		/// ExecuteCommands.
		/// </summary>
		void ExecuteCommand([NotNull] IDbConnection connection, [NotNull] string commandText);

		/// <summary>
		/// Each returned row comes back as an object array of column values.
		/// </summary>
		IList<object[]> ExecuteCommandWithReturnData(IDbConnection connection, string commandText);

		/// <summary>
		/// Reads the command strings from a TextReader, in the form ExecuteCommands accepts.
		/// </summary>
		string[] GetCommands(TextReader reader);

		int GetConnectionCount();

		Version MinimalVersion { get; }

		Version GetDbVersion();

		IDbBackuper Backuper { get; }

		string ConnectionString { get; }

		ServerTypes ServerType { get; }

		DbSettingInformation DbSettingInformation { get; }

		bool HasDatabase();
	}
}
