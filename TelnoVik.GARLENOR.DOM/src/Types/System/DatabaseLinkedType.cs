/*
 * Runs a type's check against the reference database when a connection string is configured and
 * the connection opens. Otherwise it falls back to the subclass's format-only check. Subclasses
 * supply ClientCheck and ServerCheck for a string value, and the DataTreeNode overloads pass the
 * node's Value on unless they are overridden. An empty result list from either check becomes a
 * single empty CheckResult.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Type checked against the reference database when one is set and reachable
	/// (Database.System.ConnectionString), and by format only otherwise.
	/// </summary>
	public abstract class DatabaseLinkedType : BaseType
	{
		protected DatabaseLinkedType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		protected DatabaseLinkedType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		public override List<CheckResult> Check(DataTreeNode dataTreeNode)
		{
			// Unlike the string overload, this makes no empty-value test, so both checks get the
			// node as it is. Each call opens its own connection, and none is kept between checks.
			var results = Check(connection => ServerCheck(connection, dataTreeNode), () => ClientCheck(dataTreeNode));
			return results.Count == 0 ? CheckResults(new CheckResult()) : results;
		}

		public override List<CheckResult> Check(string value)
		{
			// A null or empty value never reaches either check. It passes only when CanBeEmpty is
			// set.
			if (string.IsNullOrEmpty(value))
				return CheckResults(CanBeEmpty ? new CheckResult() : new CheckResult("Значение не может быть пустым", ErrorLevel.Error));
			var results = Check(connection => ServerCheck(connection, value), () => ClientCheck(value));
			return results.Count == 0 ? CheckResults(new CheckResult()) : results;
		}

		protected virtual List<CheckResult> ClientCheck(DataTreeNode dataTreeNode)
		{
			return ClientCheck(dataTreeNode.Value);
		}

		protected virtual List<CheckResult> ServerCheck(SqlConnection openedConnection, DataTreeNode dataTreeNode)
		{
			return ServerCheck(openedConnection, dataTreeNode.Value);
		}

		protected abstract List<CheckResult> ClientCheck(string value);

		protected abstract List<CheckResult> ServerCheck(SqlConnection openedConnection, string value);

		private static List<CheckResult> Check(global::System.Func<SqlConnection, List<CheckResult>> serverCheck, global::System.Func<List<CheckResult>> clientCheck)
		{
			var connectionString = DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString");
			// Only an empty configured value skips the connection attempt.
			if (connectionString == string.Empty)
				return clientCheck();
			// A SqlException thrown by Open or by the server check itself leads to the client
			// check. Exceptions of other types are not caught.
			try
			{
				using (var connection = new SqlConnection(connectionString))
				{
					connection.Open();
					return serverCheck(connection);
				}
			}
			catch (SqlException)
			{
				// No database reachable: only the format is checked.
				return clientCheck();
			}
		}
	}
}
