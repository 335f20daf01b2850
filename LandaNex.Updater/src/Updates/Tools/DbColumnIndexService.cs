/*
 * Looks up, creates and drops indexes on a single column, running SQL inside the caller's
 * transaction. SQL Server Compact is queried through INFORMATION_SCHEMA.INDEXES and full SQL
 * Server through the sys catalog views, both via the base class's single-name lookup; any other
 * server type throws. DropIndex removes the index it finds using the table-qualified DROP INDEX
 * form and skips the drop when no index is found.
 */
using System;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools
{
    public class DbColumnIndexService : DbObjectService
    {
        public string GetIndexNameOrDefault(DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            const string indexNameSelectionQueryTemplateForMSSqlCE = @"
select
	i.INDEX_NAME
from
	INFORMATION_SCHEMA.INDEXES i
where i.TABLE_NAME = '{tableName}'
	and i.COLUMN_NAME = '{columnName}'
";
            // An index matches when any of its columns is the given column; if more than one index
            // matches, the base lookup throws instead of picking one.
            const string indexNameSelectionQueryTemplateForMSSql = @"
select
    i.name
from sys.indexes i
join sys.objects o
	on i.object_id = o.object_id
join sys.index_columns ic
	on ic.object_id = i.object_id
	and ic.index_id = i.index_id
join sys.columns co
	on co.object_id = i.object_id 
    and co.column_id = ic.column_id
where o.name = '{tableName}'
	and co.name = '{columnName}'
";
            switch (dbService.ServerType)
            {
                case ServerTypes.MSSql:
                    return GetDBObjectNameOrDefault(indexNameSelectionQueryTemplateForMSSql, column, dbTransaction, dbService);
                case ServerTypes.MSSqlCE:
                    return GetDBObjectNameOrDefault(indexNameSelectionQueryTemplateForMSSqlCE, column, dbTransaction, dbService);
                default:
                    throw new ApplicationException(string.Format("Запрос имени индекса не поддерживается для данного типа БД: [{0}]", dbService.ServerType));
            }
        }

        public void CreateIndex(string indexName, bool isUnique, DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            // For a non-unique index the empty flag leaves a double space, for example CREATE
            // INDEX IX_A ON T (C), which SQL accepts.
            var uniqueFlag = isUnique ? "UNIQUE" : string.Empty;
            DbCommandHelper.ExecuteNonQueryCommand(string.Format("CREATE {0} INDEX {1} ON {2} ({3})", uniqueFlag, indexName, column.TableName, column.ColumnName), dbTransaction, dbService);
        }

        public void DropIndex(DbColumn column, IDbTransaction dbTransaction, IDbService dbService)
        {
            var indexName = GetIndexNameOrDefault(column, dbTransaction, dbService);
            // A null or whitespace name means no index was found, so nothing is dropped.
            if (!string.IsNullOrWhiteSpace(indexName))
                DbCommandHelper.ExecuteNonQueryCommand(string.Format("DROP INDEX {0}.{1}", column.TableName, indexName), dbTransaction, dbService);
        }
    }
}
