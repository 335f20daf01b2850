/*
 * Validates a code that may be either an 11-digit ОКАТО or an 8-digit ОКТМО. The format is checked
 * by regex first, then the [ОКТМО] reference table is searched for a row whose column starts with
 * the value. A bad format or no matching row gives an error result. A SqlException or
 * InvalidOperationException during the lookup gives a plain successful result, so the value passes
 * when the lookup cannot run.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class OkatoOrOktmoType : RegularExpressionType
    {
        public OkatoOrOktmoType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
            : base(schemaTreeNode, typesBase)
        {
        }

        protected override CheckResult EmptylessAllowValue(string value)
        {
            string query;
            var patternOkato = new Regex(@"^\d{11}$");
            var patternOktmo = new Regex(@"^\d{8}$");
            // Either format is enough; a 9- or 10-digit value matches neither and is rejected.
            if(!patternOkato.IsMatch(value) && !patternOktmo.IsMatch(value))
                return new CheckResult("Значение кода " + value +
                                       " не соответствует ни формату кода ОКАТО (11 цифр), ни формату кода ОКТМО (8 цифр)",
                                       ErrorLevel.Error);

            using(var conn = new SqlConnection(DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString")))
            {
                // The length picks the column: 11 digits search OKATO and 8 digits search KOD,
                // both in the same [ОКТМО] table.
                query = patternOkato.IsMatch(value) ? "SELECT count(*) FROM [ОКТМО] WHERE OKATO LIKE @value" : "SELECT count(*) FROM [ОКТМО] WHERE KOD LIKE @value";
                var command = new SqlCommand(query, conn);
                // The appended % turns LIKE into a prefix match; the value holds only digits, so
                // it adds no wildcards of its own.
                command.Parameters.AddWithValue("@value", value + "%");
                try
                {
                    conn.Open();
                    if((int)command.ExecuteScalar() == 0)
                        return new CheckResult("Указанное значение кода " + (patternOkato.IsMatch(value) ? "ОКАТО" : "ОКТМО") + " " + value + " не было найдено в справочнике", ErrorLevel.Error);
                }
                catch (SqlException)
                {
                    return new CheckResult();
                }
                catch(InvalidOperationException)
                {
                    return new CheckResult();
                }
            }

            return new CheckResult();
        }
    }
}
