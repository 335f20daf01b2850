/*
 * Makes sure each of four searched columns has an index, as part of the step from 4.37.0 to 5.2.0.
 * All checks and creations run in one transaction. A column that already has an index under any
 * name is skipped. A column without one gets an index named IX_<table>_<column>.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_5_2_0
{
    /// <summary>
    /// Adds the missing indexes on the columns the docflow list searches by.
    /// </summary>
    public class SearchedColumnsIndexesAdditionUpdate : DbUpdate
    {
        public SearchedColumnsIndexesAdditionUpdate(IDbService dbService)
            : base(dbService, new Version(4, 37, 0), new Version(5, 2, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var indexService = new DbColumnIndexService();
            dbConnection.Open();
            try
            {
                using(var transaction = dbConnection.BeginTransaction())
                {
                    // For example, DCs.SendTime without an index gets IX_DCs_SendTime, while
                    // Documents.Fns_Inn is skipped if the lookup returns a name. If any creation
                    // throws, Commit is never reached and the transaction rolls back on dispose.
                    foreach(var column in searchedColumns)
                        if(string.IsNullOrWhiteSpace(indexService.GetIndexNameOrDefault(column, transaction, DbService)))
                            indexService.CreateIndex(string.Format("IX_{0}_{1}", column.TableName, column.ColumnName), false, column, transaction, DbService);
                    transaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Static and shared by every instance; adding an entry here adds a column to check on the
        /// next run of this step.
        /// </summary>
        private static readonly DbColumn[] searchedColumns =
            {
                new DbColumn {TableName = "DCs", ColumnName = "SendTime"},
                new DbColumn {TableName = "DCs", ColumnName = "OrganizationId"},
                new DbColumn {TableName = "Documents", ColumnName = "Fns_Inn"},
                new DbColumn {TableName = "Documents", ColumnName = "Fns_Kpp"},
            };
    }
}
