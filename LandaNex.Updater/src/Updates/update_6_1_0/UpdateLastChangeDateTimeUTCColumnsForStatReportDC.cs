/*
 * Refreshes the last-change UTC columns for statistics report docflows as the step from 5.17.0 to
 * 6.1.0. Both changes go through LastChangeDateTimeUTCColumnsUpdater on one transaction. The
 * bad-DC info rows for "stat-api" are updated first, then the DCs rows for "StatReportDC".
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_1_0
{
    /// <summary>
    /// Refreshes last-change UTC timestamps for statistics report DCs and their bad-DC records.
    /// </summary>
    public class UpdateLastChangeDateTimeUTCColumnsForStatReportDC : DbUpdate
    {
        public UpdateLastChangeDateTimeUTCColumnsForStatReportDC(IDbService dbService)
            : base(dbService, new Version(5, 17, 0), new Version(6, 1, 0))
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
                    columnsUpdater.UpdateInBadDCInfosTable("stat-api", transaction, DbService);
                    columnsUpdater.UpdateInDCsTable("StatReportDC", transaction, DbService);
                    // Both tables are committed together; if either call throws, the transaction
                    // is disposed uncommitted and neither change is kept.
                    transaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        private readonly LastChangeDateTimeUTCColumnsUpdater columnsUpdater;
    }
}
