/*
 * Recreates the index on Documents.Fns_Knd when the database has none, as part of the step from
 * 4.25.0 to 4.28.0. The lookup and the creation share one transaction. DbColumnIndexService
 * reports the column's existing index name, and a new index named IX_Documents_Fns_Knd is created
 * only when that name is blank, so a database that still has the index is left unchanged.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_4_28_0
{
    /// <summary>
    /// Creates again the index on the documents' KND column where a database lost it.
    /// </summary>
    public class FnsKndIndexRecoveryUpdate : DbUpdate
    {
        public FnsKndIndexRecoveryUpdate(IDbService dbService)
            : base(dbService, new Version(4, 25, 0), new Version(4, 28, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var indexService = new DbColumnIndexService();
            var column = new DbColumn {TableName = "Documents", ColumnName = "Fns_Knd"};
            dbConnection.Open();
            try
            {
                using(var transaction = dbConnection.BeginTransaction())
                {
                    // Any index on the column counts, whatever its name; a null or whitespace name
                    // means there is none.
                    if(string.IsNullOrWhiteSpace(indexService.GetIndexNameOrDefault(column, transaction, DbService)))
                    {
                        logger.Info("Восстановление индекса Documents.Fns_Knd");
                        indexService.CreateIndex("IX_Documents_Fns_Knd", false, column, transaction, DbService);
                    }
                    // Committed even when nothing was created, which ends the transaction the
                    // lookup ran in.
                    transaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }
    }
}
