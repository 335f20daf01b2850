/*
 * Checks an eleven-digit OKATO code. The client check tests only the format, while the server
 * check also requires a directory entry that shares the first eight digits, and warns when there
 * is none.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class OkatoType : DatabaseLinkedType
	{
		public OkatoType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public OkatoType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override List<CheckResult> ServerCheck(SqlConnection openedConnection, string value)
		{
			if (!MatchRegExp(value, "^\\d{11}$")) return CheckResults(new CheckResult("Значение кода ОКАТО " + value + " не соответствует формату (11 цифр)", ErrorLevel.Error));
			var command = new SqlCommand("SELECT count(*) FROM [ОКАТО] WHERE KOD LIKE @value", openedConnection);
			// The regex guarantees that Substring is safe. For 45286560000 the pattern becomes
			// 45286560%, so the last three digits are ignored.
			command.Parameters.AddWithValue("@value", value.Substring(0, 8) + "%");
			if ((int) command.ExecuteScalar() == 0) return CheckResults(new CheckResult("Значение " + value + " не найдено в справочнике ОКАТО", ErrorLevel.Warning));
			return CheckResults(new CheckResult());
		}

		protected override List<CheckResult> ClientCheck(string value)
		{
			if (!MatchRegExp(value, "^\\d{11}$")) return CheckResults(new CheckResult("Значение кода ОКАТО " + value + " не соответствует формату (11 цифр)", ErrorLevel.Error));
			// On success this returns an empty list, whereas ServerCheck returns a list holding
			// one empty result.
			return new List<CheckResult>();
		}
	}
}
