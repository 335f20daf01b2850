/*
 * Validates an ОКАТО code in two steps. It must be exactly 11 digits, and the [ОКАТО] reference
 * table must hold a KOD that starts with the code's first eight digits. Failing either step gives
 * an error result. A SqlException or InvalidOperationException during the lookup gives a plain
 * successful result instead.
 */
using System;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class OkatoType : RegularExpressionType
    {
        public OkatoType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
            : base(schemaTreeNode, typesBase)
        {
        }

        protected override CheckResult EmptylessAllowValue(string value)
        {
            var pattern = new Regex(@"^\d{11}$");
            if(!pattern.IsMatch(value))
                return new CheckResult("Значение кода ОКАТО " + value + " не соответствует формату (11 цифр)", ErrorLevel.Error);

            using(var conn = new SqlConnection(DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString")))
            {
                var command = new SqlCommand("SELECT count(*) FROM [ОКАТО] WHERE KOD LIKE @value", conn);
                // Only the first 8 digits are used as a prefix, so for 12345678901 the query looks
                // for KOD LIKE '12345678%' and the last three digits are never checked against the
                // table.
                command.Parameters.AddWithValue("@value", value.Substring(0, 8) + "%");
                try
                {
                    conn.Open();
                    if((int)command.ExecuteScalar() == 0)
                        return new CheckResult("Значение " + value + " не было найдено в справочнике ОКАТО", ErrorLevel.Error);
                }
                catch(SqlException)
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
