/*
 * Runs the shared LastChangeDateTimeUTCColumnsUpdater for the FnsIon DC kind, first on the
 * BadDCInfos table with key "fnsIon534" and then on the DCs table with type "FnsIonDC". Both calls
 * use one transaction, so either both take effect at the commit or, if an exception is thrown,
 * neither is committed. The connection is opened here and closed in the finally block.
 */
using System;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_4_0
{
    public class UpdateLastChangeDateTimeUTCColumnsForFnsIonDC : DbUpdate
    {
        readonly LastChangeDateTimeUTCColumnsUpdater columnsUpdater;

        public UpdateLastChangeDateTimeUTCColumnsForFnsIonDC(IDbService dbService)
            : base(dbService, new Version(6, 2, 0), new Version(6, 4, 0))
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
                    columnsUpdater.UpdateInBadDCInfosTable("fnsIon534", transaction, DbService);
                    columnsUpdater.UpdateInDCsTable("FnsIonDC", transaction, DbService);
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
