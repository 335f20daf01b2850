/*
 * Sets LastChangeDateTimeUTC on BadDCInfos rows to the latest PackageDateTime of their
 * BadTransactionInfos, and on DCs rows to the latest CreateTime of their Documents, limited to one
 * type mark or type name. On SQL Server this is one correlated UPDATE per table. On SQL Server
 * Compact the maxima are first read with a grouped SELECT and then written row by row through one
 * prepared, parameterized UPDATE. Both paths run in the caller's transaction, and any other server
 * type throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools
{
    public class LastChangeDateTimeUTCColumnsUpdater
    {
        /// <summary>
        /// Compact path: returns one (Id, max date) pair for each parent row that has at least one
        /// child row, so parents without children are never updated and keep their value.
        /// </summary>
        private const string MSSqlCEBadDCInfosDataSelectSQL = @"select tx.BadDCInfoId, max(tx.PackageDateTime) from BadTransactionInfos tx where tx.BadDCInfoId in (select dc.Id from BadDCInfos dc where dc.PackageInfoTypeMark = '{0}') group by tx.BadDCInfoId";
        private const string MSSqlCEDCsDataSelectSQL = @"select Documents.DCId, max(Documents.CreateTime) from Documents where Documents.DCId in (select DCs.Id from DCs where DCs.DCType = '{0}') group by Documents.DCId";

        private const string MSSqlCEBadDCInfosUpdateSQL = @"update BadDCInfos set LastChangeDateTimeUTC = @{0} where Id = @{1}";
        private const string MSSqlCEDCsUpdateSQL = @"update DCs set LastChangeDateTimeUTC = @{0} where Id = @{1}";

        /// <summary>
        /// These names must match both the @ placeholders formatted into the update SQL and the
        /// parameters added in CreateUpdateCommand and set per row.
        /// </summary>
        private const string paramId = "Id";
        private const string paramLastChangeDateTimeUTC = "LastChangeDateTimeUTC";

        /// <summary>
        /// The correlated max is null for a row with no matching child rows, so on SQL Server such
        /// rows are set to null, while the Compact path leaves them unchanged.
        /// </summary>
        private const string MSSqlBadDCInfosUpdateSQL = @"update BadDCInfos set LastChangeDateTimeUTC = (select max(BadTransactionInfos.PackageDateTime) from BadTransactionInfos where BadDCInfos.Id = BadTransactionInfos.BadDCInfoId) where BadDCInfos.PackageInfoTypeMark = '{0}'";
        private const string MSSqlDCsUpdateSQL = @"update DCs set LastChangeDateTimeUTC = (select max(Documents.CreateTime) from Documents where DCs.Id = Documents.DCId) where DCs.DCType = '{0}'";

        public void UpdateInBadDCInfosTable(string packageInfoTypeMark, IDbTransaction dbTransaction, IDbService dbService)
        {
            // The mark is quote-escaped once and reused in both the Compact select and the SQL
            // Server update.
            var escapedPackageInfoTypeMark = EscapeSqlLiteral(packageInfoTypeMark);
            UpdateTable(string.Format(MSSqlCEBadDCInfosDataSelectSQL, escapedPackageInfoTypeMark),
                string.Format(MSSqlCEBadDCInfosUpdateSQL, paramLastChangeDateTimeUTC, paramId),
                string.Format(MSSqlBadDCInfosUpdateSQL, escapedPackageInfoTypeMark),
                dbTransaction,
                dbService);
        }

        public void UpdateInDCsTable(string dcTypeName, IDbTransaction dbTransaction, IDbService dbService)
        {
            // Same pattern as for BadDCInfos, applied to DCs filtered by DCType.
            var escapedDcTypeName = EscapeSqlLiteral(dcTypeName);
            UpdateTable(string.Format(MSSqlCEDCsDataSelectSQL, escapedDcTypeName),
                string.Format(MSSqlCEDCsUpdateSQL, paramLastChangeDateTimeUTC, paramId),
                string.Format(MSSqlDCsUpdateSQL, escapedDcTypeName),
                dbTransaction,
                dbService);
        }

        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void UpdateTable(string msSqlCESelectSQL, string msSqlCEUpdateSQL, string msSqlUpdateSQL, IDbTransaction dbTransaction, IDbService dbService)
        {
            switch (dbService.ServerType)
            {
                case ServerTypes.MSSql:
                    DbCommandHelper.ExecuteNonQueryCommand(msSqlUpdateSQL, dbTransaction, dbService);
                    break;
                case ServerTypes.MSSqlCE:
                    // GetData is lazy, so no query runs here; rows are read during the update
                    // loop, which keeps the reader open on the same transaction while the updates
                    // execute.
                    var packageDataCollection = GetData(msSqlCESelectSQL, dbTransaction, dbService);
                    UpdateTable(msSqlCEUpdateSQL, dbTransaction, dbService, packageDataCollection);
                    break;
                default:
                    throw new ApplicationException(string.Format("Неподдерживаемый тип БД: '{0}'", dbService.ServerType));
            }
        }

        private void UpdateTable(string updateSQL, IDbTransaction dbTransaction, IDbService dbService, IEnumerable<DBData> dataCollection)
        {
            using (var command = CreateUpdateCommand(updateSQL, dbTransaction, dbService))
            {
                foreach (var data in dataCollection)
                {
                    // The same prepared command serves every row, and only its two parameter
                    // values change between executions.
                    DbCommandHelper.SetParamValue(command, paramId, data.Id, SqlDbType.UniqueIdentifier);
                    DbCommandHelper.SetParamValue(command, paramLastChangeDateTimeUTC, data.LastChangeDateTimeUTC, SqlDbType.DateTime);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Column 0 is read as a Guid and column 1 as a DateTime, matching the column order of both
        /// Compact select queries.
        /// </summary>
        private IEnumerable<DBData> GetData(string sql, IDbTransaction dbTransaction, IDbService dbService)
        {
            using (var command = DbCommandHelper.CreateCommand(sql, dbTransaction, dbService))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        yield return new DBData
                            {
                                Id = reader.GetGuid(0),
                                LastChangeDateTimeUTC = reader.GetDateTime(1)
                            };
                }
            }
        }

        private IDbCommand CreateUpdateCommand(string sql, IDbTransaction dbTransaction, IDbService dbService)
        {
            var command = DbCommandHelper.CreateCommand(sql, dbTransaction, dbService);
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramId, SqlDbType.UniqueIdentifier, dbService));
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramLastChangeDateTimeUTC, SqlDbType.DateTime, dbService));
            // Both parameters are added before Prepare, so the statement is prepared once with its
            // full parameter list.
            command.Prepare();
            return command;
        }

        /// <summary>
        /// One row of the Compact select: the parent Id and the latest child timestamp to store for
        /// it.
        /// </summary>
        private class DBData
        {
            public Guid Id { get; set; }
            public DateTime LastChangeDateTimeUTC { get; set; }
        }
    }
}
