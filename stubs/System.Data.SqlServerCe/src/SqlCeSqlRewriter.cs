// Part of the System.Data.SqlServerCe stand-in: turns the compact edition's T-SQL into SQLite's SQL, for
// just what the program's own statements and NHibernate's MsSqlCe40Dialect use: TOP (also in subqueries) and
// OFFSET/FETCH paging, INFORMATION_SCHEMA.TABLES/COLUMNS, a few built-in functions, the table-qualified columns
// that NHibernate's bulk UPDATE sets (SQLite takes bare names there), and foreign keys added by ALTER TABLE
// (SQLite cannot add them to an existing table; they are skipped, as SQLite here does not enforce keys).
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeSqlRewriter
    {
        public static string Rewrite(string sql)
        {
            if(string.IsNullOrWhiteSpace(sql) || addForeignKey.IsMatch(sql))
                return string.Empty;
            for(var top = selectTop.Match(sql); top.Success; top = selectTop.Match(sql))
            {
                var end = EndOfSelect(sql, top.Index + top.Length);
                sql = sql.Substring(0, top.Index) + "select " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd().TrimEnd(';') + " limit " + top.Groups[1].Value + sql.Substring(end);
            }
            var update = updateSet.Match(sql);
            if(update.Success)
                sql = new Regex(@"(?<=[\s,])" + Regex.Escape(update.Groups[1].Value) + @"\.(?=\w+\s*=)", options).Replace(sql, "", -1, update.Index + update.Length - 1);
            sql = offsetFetch.Replace(sql, "limit $2 offset $1");
            sql = informationSchemaTables.Replace(sql, "(select name as TABLE_NAME, 'TABLE' as TABLE_TYPE from sqlite_master where type = 'table' and name not like 'sqlite%')");
            sql = informationSchemaColumns.Replace(sql, "(select m.name as TABLE_NAME, c.name as COLUMN_NAME, c.type as DATA_TYPE, case when c.\"notnull\" = 1 then 'NO' else 'YES' end as IS_NULLABLE from sqlite_master m join pragma_table_info(m.name) c where m.type = 'table')");
            sql = getDate.Replace(sql, "datetime('now', 'localtime')");
            sql = getUtcDate.Replace(sql, "datetime('now')");
            sql = newId.Replace(sql, "lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))");
            sql = identity.Replace(sql, "last_insert_rowid()");
            sql = isNull.Replace(sql, "ifnull(");
            sql = len.Replace(sql, "length(");
            return sql;
        }

        /// <summary>
        /// Where the select that starts before <paramref name="start"/> ends: at the parenthesis closing its
        /// subquery, or at the end of the statement.
        /// </summary>
        private static int EndOfSelect(string sql, int start)
        {
            var depth = 0;
            for(var i = start; i < sql.Length; i++)
            {
                if(sql[i] == '(')
                    depth++;
                else if(sql[i] == ')' && depth-- == 0)
                    return i;
            }
            return sql.Length;
        }

        private const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Compiled;
        private static readonly Regex addForeignKey = new Regex(@"^\s*alter\s+table\s+\S+\s+add\s+constraint\s+\S+\s+foreign\s+key\b", options);
        private static readonly Regex selectTop = new Regex(@"\bselect\s+top\s*(\([^)]*\)|@?\w+)\s", options);
        private static readonly Regex updateSet = new Regex(@"^\s*update\s+(\w+)\s+set\s", options);
        private static readonly Regex offsetFetch = new Regex(@"\boffset\s+(@?\w+)\s+rows?\s+fetch\s+(?:next|first)\s+(@?\w+)\s+rows?\s+only\b", options);
        private static readonly Regex informationSchemaTables = new Regex(@"\binformation_schema\.tables\b", options);
        private static readonly Regex informationSchemaColumns = new Regex(@"\binformation_schema\.columns\b", options);
        private static readonly Regex getDate = new Regex(@"\bgetdate\s*\(\s*\)", options);
        private static readonly Regex getUtcDate = new Regex(@"\bgetutcdate\s*\(\s*\)", options);
        private static readonly Regex newId = new Regex(@"\bnewid\s*\(\s*\)", options);
        private static readonly Regex identity = new Regex(@"@@identity\b", options);
        private static readonly Regex isNull = new Regex(@"\bisnull\s*\(", options);
        private static readonly Regex len = new Regex(@"\b(?:len|datalength)\s*\(", options);
    }
}
