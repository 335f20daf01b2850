/*
 * Base class for services that resolve the name of a database object tied to a column. It fills
 * the table and column placeholders of a query template with quote-escaped values. It then runs
 * the query in the caller's transaction and returns the single name found, or null when there is
 * none.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools
{
    public abstract class DbObjectService
    {
        protected string GetDBObjectNameOrDefault(string queryTemplate, DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            var query = Template
                .Fill(queryTemplate)
                .With("tableName", EscapeSqlLiteral(column.TableName))
                .With("columnName", EscapeSqlLiteral(column.ColumnName))
                .Result;

            return GetSingleOrDefault(query, dbTransaction, dbService);
        }

        /// <summary>
        /// Doubling single quotes keeps the value inside its string literal, so a'b becomes a''b;
        /// null passes through unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private string GetSingleOrDefault(string query, IDbTransaction dbTransaction, IDbService dbService)
        {
            // All rows are read before the result is chosen: no rows gives null, and two or more
            // rows make SingleOrDefault throw InvalidOperationException.
            var data = new List<string>();
            using (var command = DbCommandHelper.CreateCommand(query, dbTransaction, dbService))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        data.Add(reader.GetString(0));
                }
            }
            return data.SingleOrDefault();
        }
    }
}
