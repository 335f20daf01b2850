/*
 * Looks up, creates and drops foreign key constraints on single columns, running SQL inside the
 * caller's transaction. The name lookup fills an INFORMATION_SCHEMA query through the base class
 * and is shared by SQL Server and SQL Server Compact; any other server type throws. DropForeignKey
 * relies on that lookup, so it also throws on unsupported servers, and it does nothing when no
 * name is found.
 */
using System;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools
{
    public class DbColumnForeignKeyService : DbObjectService
    {
        public string GetForeignKeyNameOrDefault(DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            // Joining on both constraint name and table name stops a same-named constraint on
            // another table from matching; the base class fills both placeholders with
            // quote-escaped values.
            const string foreignKeyNameSelectionQueryTemplate = @"
select
	kcu.CONSTRAINT_NAME
from
	INFORMATION_SCHEMA.KEY_COLUMN_USAGE kcu
join INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
	on kcu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME
	and kcu.TABLE_NAME = tc.TABLE_NAME
where CONSTRAINT_TYPE = 'FOREIGN KEY'
	and kcu.TABLE_NAME = '{tableName}'
	and kcu.COLUMN_NAME = '{columnName}'
";
            switch (dbService.ServerType)
            {
            case ServerTypes.MSSql:
            case ServerTypes.MSSqlCE:
                return GetDBObjectNameOrDefault(foreignKeyNameSelectionQueryTemplate, column, dbTransaction, dbService);
            default:
                throw new ApplicationException(string.Format("Запрос имени внешнего ключа не поддерживается для данного типа БД: [{0}]", dbService.ServerType));
            }
        }

        public void CreateForeignKey(string foreignKeyName, DbColumn fromColumn, DbColumn toColumn, IDbTransaction dbTransaction, IDbService dbService)
        {
            // Identifiers are inserted as given; for example, names A, FK_A_B, BId, B and Id
            // produce: alter table A add constraint FK_A_B foreign key (BId) references B (Id).
            const string queryTemplate = @"alter table {0} add constraint {1} foreign key ({2}) references {3} ({4})";
            DbCommandHelper.ExecuteNonQueryCommand(string.Format(queryTemplate, fromColumn.TableName, foreignKeyName, fromColumn.ColumnName, toColumn.TableName, toColumn.ColumnName), dbTransaction, dbService);
        }

        public void DropForeignKey(DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            var foreignKeyName = GetForeignKeyNameOrDefault(column, dbTransaction, dbService);
            // A null or whitespace name means no foreign key was found, so nothing is dropped; if
            // more than one constraint matches, the base lookup has already thrown.
            if (!string.IsNullOrWhiteSpace(foreignKeyName))
            {
                DbCommandHelper.ExecuteNonQueryCommand(string.Format("ALTER TABLE {0} DROP CONSTRAINT {1}", column.TableName, foreignKeyName), dbTransaction, dbService);
            }
        }
    }
}
