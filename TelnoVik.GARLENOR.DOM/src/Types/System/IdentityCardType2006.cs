/*
 * Validates an identity document by looking up its kind code in the identityCard2006 table and
 * matching its series and number against the regular expression stored for that kind. Only the
 * node-based ServerCheck does any work; the other three overrides return empty lists and report
 * nothing.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class IdentityCardType2006 : DatabaseLinkedType
	{
		public IdentityCardType2006(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		protected override List<CheckResult> ClientCheck(DataTreeNode dataTreeNode)
		{
			return new List<CheckResult>();
		}

		protected override List<CheckResult> ServerCheck(SqlConnection openedConnection, string value)
		{
			return new List<CheckResult>();
		}

		protected override List<CheckResult> ClientCheck(string value)
		{
			return new List<CheckResult>();
		}

        protected override List<CheckResult> ServerCheck(SqlConnection openedConnection, DataTreeNode dataTreeNode)
        {
        	// The kind code comes from the КодУдЛичн child and the series and number from
        	// СерНомДок, so both must be children of the checked node.
        	var command = new SqlCommand("select name, exp, msg from identityCard2006 where code = @value", openedConnection);
            DataTreeNode code = dataTreeNode.GetSingleNode("КодУдЛичн");
            command.Parameters.AddWithValue("@value", code.Value);
        	using (SqlDataReader reader = command.ExecuteReader())
        	{
        		// An unknown code gives a warning rather than an error and skips the format check.
        		if (!reader.Read()) return CheckResults(new CheckResult("Значение " + code.Value + " кода вида документа, удостоверяющего личность, не найдено в справочнике", ErrorLevel.Warning));
        		string expr = (string) reader["exp"];
        		// error if null
                DataTreeNode value = dataTreeNode.GetSingleNode("СерНомДок");
        		// Each document kind has its own pattern in exp. A mismatch reports the kind's
        		// name and the readable format from msg.
        		if (!MatchRegExp(value.Value, expr))
					return CheckResults(new CheckResult(
						"Значения серии и номера для документа \"" + (string) reader["name"] + "\" должны соответствовать формату: " + (string) reader["msg"],
						value.Value, ErrorLevel.Warning));
            }
            return CheckResults(new CheckResult());
        }
	}
}
