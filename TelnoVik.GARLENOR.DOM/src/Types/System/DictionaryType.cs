using System.Collections.Generic;
using System.Data.SqlClient;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Code that must be present in a reference table: the table is named by the "ref" attribute
	/// and its key column by "keyFieldName" ("code" when absent). Without a database nothing is
	/// checked.
	/// </summary>
	public class DictionaryType : DatabaseLinkedType
	{
		private readonly string tableName;
		private readonly string keyFieldName;

		public DictionaryType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
			tableName = schemaTreeNode.GetAttribute("ref");
			keyFieldName = schemaTreeNode.HasAttribute("keyFieldName") ? schemaTreeNode.GetAttribute("keyFieldName") : "code";
		}

		public DictionaryType(TypeDescription typeDescription) : base(typeDescription)
		{
			tableName = typeDescription.DictionaryName;
			keyFieldName = typeDescription.KeyFieldName;
		}

		protected override List<CheckResult> ServerCheck(SqlConnection openedConnection, string value)
		{
			if (TableCache.CheckValuePresence(tableName, keyFieldName, value, openedConnection))
				return CheckResults(new CheckResult());
			return CheckResults(new CheckResult("Значение не было найдено в справочнике '" + tableName + "'", value, ErrorLevel.Error));
		}

		protected override List<CheckResult> ClientCheck(string value)
		{
			return new List<CheckResult>();
		}
	}
}
