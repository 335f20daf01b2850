/*
 * Checks a four-digit inspection code, and when a connection string is configured also requires
 * the code to exist in the IMNS table with availability 1. Without a connection string, or when
 * opening the connection or running the query throws SqlException, only the format check in
 * ClientCheck runs.
 */
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class IdPolType : AtomType
	{
		public IdPolType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public IdPolType(FastChecker.TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
			string connectionString = DomCustomConfiguration.GetValueIfExists("Database.Regusers.ConnectionString");
			if (connectionString == string.Empty) return ClientCheck(value);
			// The format is checked before any connection opens, so a malformed code never reaches
			// the database.
			if (!new Regex("^\\d{4}$").IsMatch(value)) return new CheckResult("Значение кода инспекции " + value + " не соответствует формату (4 цифры)", ErrorLevel.Error);
			var connection = new SqlConnection(connectionString);
			using (connection)
			{
				try
				{
					connection.Open();
					var command = new SqlCommand("select count(*) from IMNS where availability like 1 and IMNS_CODE=@code", connection);
					command.Parameters.AddWithValue("@code", value);
					// A count of zero means no available row matches this code. The using block
					// disposes the connection on this return and on every other one.
					if ((int) command.ExecuteScalar() == 0) return new CheckResult("Код инспекции " + value + " не найден в базе подключенных ИМНС к вашему оператору связи", ErrorLevel.Error);
					return new CheckResult();
				}
				catch (SqlException)
				{
					// mssql2005 not installed or service not launched or etc.
					return ClientCheck(value);
				}
			}
		}

		private CheckResult ClientCheck(string value)
		{
			if (!new Regex("^\\d{4}$").IsMatch(value)) return new CheckResult("Значение кода инспекции " + value + " не соответствует формату (4 цифры)", ErrorLevel.Error);
			return new CheckResult();
		}
	}
}
