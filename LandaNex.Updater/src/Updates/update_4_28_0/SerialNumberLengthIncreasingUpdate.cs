/*
 * Changes Certificates.SerialNumber to nullable nvarchar(100) as part of the 4.25.0 to 4.28.0
 * step. It runs the single ALTER statement inside a transaction on the connection it was given,
 * then closes that connection.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_4_28_0
{
    /// <summary>
    /// Widens the certificate serial number column so that long serial numbers fit.
    /// </summary>
    public class SerialNumberLengthIncreasingUpdate : DbUpdate
    {
        public SerialNumberLengthIncreasingUpdate(IDbService dbService)
            : base(dbService, new Version(4, 25, 0), new Version(4, 28, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                using(var transaction = dbConnection.BeginTransaction())
                {
                    DbCommandHelper.ExecuteNonQueryCommand(alterSerialNumberColumn, transaction, DbService);
                    // Without Commit, disposing the transaction rolls it back and the column keeps
                    // its old definition.
                    transaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        private const string alterSerialNumberColumn = "ALTER TABLE Certificates ALTER COLUMN SerialNumber nvarchar(100) NULL";
    }
}
