/*
 * Sets the IsCritical flag on each bad document circulation record. The flag depends on whether
 * any failed transaction listed for the record has a name from a per-type list of key
 * transactions. One query returns a row per failed transaction, ordered by record id. The loop
 * gathers names while the id stays the same and saves the finished group when the id changes, then
 * saves the last group after the loop. Every write goes through one prepared command inside a
 * transaction on a second connection, committed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_1_0_2
{
    internal class AddIsCriticalColumnToBadDCsInfo : DbUpdate
    {
        public AddIsCriticalColumnToBadDCsInfo(IDbService dbService)
            : base(dbService, new Version(2, 1, 0, 1), new Version(2, 1, 0, 2))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                using(var localReadConnection = DbService.CreateConnection())
                {
                    localReadConnection.Open();
                    using(var writeTransaction = localReadConnection.BeginTransaction())
                    using(var updateIsCriticalCommand = CreateUpdateIsCriticalCommand(writeTransaction))
                    using(var readTransaction = dbConnection.BeginTransaction())
                    {
                        // Grouping state: the record being collected, its DC type and the
                        // transaction names seen for it so far.
                        string previouslyBadDCId = null;
                        string previouslyBadDCType = null;
                        List<string> transactionNames = new List<string>();
                        using(var getBadTransactionsInfo = DbCommandHelper.CreateCommand(selectTransactions, readTransaction, DbService))
                        using(var reader = getBadTransactionsInfo.ExecuteReader())
                        {
                            while(reader.Read())
                            {
                                var badDCId = reader.GetValue(0).ToString();
                                var dcType = reader.GetValue(1).ToString();
                                // A changed id means the previous record's rows are complete. For
                                // example, rows (A, report), (A, notification), (B, letter) save A
                                // with two names when B is read, and B is saved after the loop.
                                if(previouslyBadDCId != null && badDCId != previouslyBadDCId)
                                {
                                    Save(updateIsCriticalCommand, previouslyBadDCId, previouslyBadDCType, transactionNames);
                                    // The list is reused across groups, so it must be cleared
                                    // after saving or the next record would inherit the previous
                                    // names.
                                    transactionNames.Clear();
                                }
                                previouslyBadDCId = badDCId;
                                // All rows of one record join to the same DCs row, so the type
                                // taken from the latest row holds for the whole group.
                                previouslyBadDCType = dcType;
                                var transactionName = reader.GetValue(2).ToString();
                                transactionNames.Add(transactionName);
                            }
                            // The loop leaves its last group unsaved. When the query returns no
                            // rows, the id is still null, so nothing is saved and only an empty
                            // transaction is committed.
                            if (previouslyBadDCId != null)
                                Save(updateIsCriticalCommand, previouslyBadDCId, previouslyBadDCType, transactionNames);
                        }
                        writeTransaction.Commit();
                    }
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Prepared once and reused for every record; Save replaces its parameter values each time.
        /// </summary>
        private IDbCommand CreateUpdateIsCriticalCommand(IDbTransaction transaction)
        {
            var dbCommand = DbCommandHelper.CreateCommand(updateIsCritical, transaction, DbService);
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramId, SqlDbType.UniqueIdentifier, DbService));
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramIsCritical, SqlDbType.Int, DbService));

            dbCommand.Prepare();
            return dbCommand;
        }

        /// <summary>
        /// The flag is stored as an Int column, 1 for critical and 0 otherwise.
        /// </summary>
        private void Save(IDbCommand updateCommand, string badDCId, string dcType, IList<string> transactions)
        {
            var isCritical = IsCritical(dcType, transactions);
            updateCommand.SetParamValue(paramId, badDCId, SqlDbType.UniqueIdentifier);
            updateCommand.SetParamValue(paramIsCritical, isCritical ? 1 : 0, SqlDbType.Int);
            updateCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// True when at least one failed transaction name is in the type's list. For example,
        /// Fns534ReportDC with ["processingResult"] gives true, and with ["someOther"] gives false.
        /// A type missing from map makes the indexer throw KeyNotFoundException, which ends the
        /// update before the commit.
        /// </summary>
        private bool IsCritical(string dcType, IEnumerable<string> transactions)
        {
            return map[dcType].Intersect(transactions).Any();
        }

        /// <summary>
        /// Keys are DCs.DCType values and must match them exactly. Name matching through Intersect
        /// is case-sensitive.
        /// </summary>
        private readonly IDictionary<string, string[]> map = new Dictionary<string, string[]>
            {
                {"MNSReportDC", new[] {"report", "reportConfirmation", "reportProtocol", "protocol", "notification"}},
                {"Fns534ReportDC", new[] {"report", "reportDeliveryNotification", "acceptanceResult", "acceptanceResult2Ndfl", "processingResult"}},
                {"FnsIonDC", new[] {"request", "requestDeliveryNotification", "acceptanceResult", "response"}},
                {"PFRReportDC", new[] {"report", "reportAcknowledgement", "protocol"}},
                {"LetterDC", new[] {"letter", "confirmation"}},
                {"PfrLetterDC", new[] {"letter", "letterAcknowledgement"}}
            };

        /// <summary>
        /// The order by clause keeps each record's rows contiguous. Without it, one record could be
        /// split into several groups, and each later save would overwrite the flag computed from an
        /// earlier part.
        /// </summary>
        private const string selectTransactions =
            @"select BadDCInfos.id, DCs.DCType, BadTransactionInfos.TransactionName
from BadDCInfos
join BadTransactionInfos
on BadDCInfos.Id = BadTransactionInfos.BadDCInfoId
join DCs
on DCs.Id = BadDCInfos.DocumentCirculationId
order by BadDCInfos.id";

        private readonly string updateIsCritical = "update BadDCInfos set IsCritical = @isCritical where id = @id";

        private const string paramId = "id";
        private const string paramIsCritical = "isCritical";
    }
}
