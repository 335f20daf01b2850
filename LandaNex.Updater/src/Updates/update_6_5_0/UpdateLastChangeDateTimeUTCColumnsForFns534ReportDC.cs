/*
 * Runs the shared LastChangeDateTimeUTCColumnsUpdater for the Fns534 report DC kind, first on the
 * BadDCInfos table with key "fns534" and then on the DCs table with type "Fns534ReportDC". Both
 * calls share one transaction and commit together, and an exception in either call leaves that
 * transaction uncommitted. The connection is opened here and closed in the finally block.
 */
using System;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_5_0
{
    public class UpdateLastChangeDateTimeUTCColumnsForFns534ReportDC : DbUpdate
    {
        readonly LastChangeDateTimeUTCColumnsUpdater columnsUpdater;

        public UpdateLastChangeDateTimeUTCColumnsForFns534ReportDC(IDbService dbService)
            : base(dbService, new Version(6, 4, 0), new Version(6, 5, 0))
        {
            columnsUpdater = new LastChangeDateTimeUTCColumnsUpdater();

        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                using(var transaction = dbConnection.BeginTransaction())
                {
                    columnsUpdater.UpdateInBadDCInfosTable("fns534", transaction, DbService);
                    columnsUpdater.UpdateInDCsTable("Fns534ReportDC", transaction, DbService);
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
