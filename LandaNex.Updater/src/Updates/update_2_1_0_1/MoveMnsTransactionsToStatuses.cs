/*
 * Sets a status on every MNS report document circulation from how far its transaction history has
 * progressed and from the result of its protocol document. The row count is read first, so an
 * empty table ends the update at once. Otherwise one query yields, per circulation, its highest
 * transaction number and its protocol result. GetDCStatus maps that pair to a status code. A
 * single prepared update command writes the code under a transaction on a second connection, which
 * is committed once after every row has been processed.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_1_0_1
{
    internal class MoveMnsTransactionsToStatuses : DbUpdate
    {
        public MoveMnsTransactionsToStatuses(IDbService dbService)
            : base(dbService, new Version(2, 1, 0), new Version(2, 1, 0, 1))
        {
        }

        /// <summary>
        /// The connection stays open from the count query to the last update, and the finally block
        /// closes it on every path, including the early return when the count is zero.
        /// </summary>
        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();
            try
            {
                int mnsDcCount;
                using(var getMnsDcCountCommand = DbCommandHelper.CreateCommand(selectCountMnsDcs, dbConnection, DbService))
                {
                    mnsDcCount = (int)getMnsDcCountCommand.ExecuteScalar();
                }
                // With no MNSReportDC rows there is nothing to convert, so neither the second
                // connection nor any transaction is opened.
                if(mnsDcCount == 0)
                    return;

                // Despite its name, this second connection carries every write, while the reader
                // stays on dbConnection; the update commands therefore run on a different
                // connection from the open reader.
                using(var localReadConnection = DbService.CreateConnection())
                {
                    localReadConnection.Open();
                    using(var writeTransaction = localReadConnection.BeginTransaction())
                    using(var updateStatusCommand = CreateUpdateStatusCommand(writeTransaction))
                    using(var readTransaction = dbConnection.BeginTransaction())
                    using(var getMaxTransactionAndProtocol = DbCommandHelper.CreateCommand(selectMaxTransactionAndProtocol, readTransaction, DbService))
                    using(var reader = getMaxTransactionAndProtocol.ExecuteReader())
                    {
                        // Counts rows read rather than distinct circulations, and is compared with
                        // mnsDcCount only for progress reporting.
                        var processedDcsCount = 0;
                        while(reader.Read())
                        {
                            var dcId = reader.GetValue(0).ToString();
                            // A document with no transactions gets null from the left join and is
                            // treated as having transaction number 0.
                            var maxTransactionNumber = reader.IsDBNull(1) ? 0 : reader.GetInt32(1);
                            int? protocolResult;
                            if(!reader.IsDBNull(2))
                                protocolResult = reader.GetInt32(2);
                            else
                                protocolResult = null;
                            var dcStatus = GetDCStatus(maxTransactionNumber, protocolResult);

                            // The id arrives as a string from ToString, and the parameter is typed
                            // UniqueIdentifier so it matches the guid key in DCs.
                            updateStatusCommand.SetParamValue(paramDcId, dcId, SqlDbType.UniqueIdentifier);
                            updateStatusCommand.SetParamValue(paramStatus, dcStatus, SqlDbType.Int);
                            updateStatusCommand.ExecuteNonQuery();

                            // The post-increment tests the value before it is raised. The first
                            // row tests 0 and reports 1, row 101 tests 100 and reports 101, and so
                            // on every 100 rows.
                            if(processedDcsCount++ % progressChunk == 0)
                                OnSubTaskProcessedEvent(processedDcsCount, mnsDcCount);                            
                        }
                        // Only the write transaction is committed. readTransaction is only read
                        // through and is simply disposed. If any row throws first, the writes are
                        // disposed uncommitted and no status changes persist.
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
        /// The command is built and prepared once, then reused for every row; each row replaces the
        /// two parameter values before executing.
        /// </summary>
        private IDbCommand CreateUpdateStatusCommand(IDbTransaction transaction)
        {
            var dbCommand = DbCommandHelper.CreateCommand(updateStatus, transaction, DbService);
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramDcId, SqlDbType.UniqueIdentifier, DbService));
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramStatus, SqlDbType.Int, DbService));

            dbCommand.Prepare();
            return dbCommand;
        }

        /// <summary>
        /// Thresholds are tested from the highest transaction number down, so the furthest stage
        /// reached wins. For example, max 7 with protocol 1 gives 9 (Processed), max 6 gives 5
        /// (Delivered), max 3 gives 4 (Sent), and max 0 or 1 gives 0 (New).
        /// </summary>
        private int GetDCStatus(int maxTransactionNumber, int? protocolResult)
        {
            if((int)TransactionNumbers.ReportProtocol <= maxTransactionNumber)
            {
                if(protocolResult != null)
                {
                    switch(protocolResult.Value)
                    {
                    case (int)ProtocolResults.Negative:
                        return (int)FnsStatuses.AcceptanceFailed;

                    case (int)ProtocolResults.Positive:
                        return (int)FnsStatuses.Processed;

                    case (int)ProtocolResults.PositiveWithWarnings:
                        return (int)FnsStatuses.ProcessingFailed;

                    case (int)ProtocolResults.NonFormal:
                        return (int)FnsStatuses.NonFormalProtocol;
                    }
                }
                // Reached when a protocol-stage circulation has a null protocol result or a value
                // outside 0–3, such as 5; both fall back to 11.
                return (int)FnsStatuses.NonFormalProtocol;
            }
            if((int)TransactionNumbers.ReportSignature <= maxTransactionNumber)
                return (int)FnsStatuses.Delivered;
            if((int)TransactionNumbers.Report <= maxTransactionNumber)
                return (int)FnsStatuses.Sent;
            return (int)FnsStatuses.New;
        }

        /// <summary>
        /// Values are compared with the maximum transactionnames.number found for the circulation,
        /// so they must match the numbering in that table.
        /// </summary>
        private enum TransactionNumbers
        {
            Report = 2, //Отправка по TCP (передана витрина).
            ReportSignature = 6, //Получение квитанции (qReceipt).
            ReportProtocol = 7 //Получение протокола (FNS_XXXXX_RT).
        }

        private enum ProtocolResults
        {
            NonFormal = 0, //Неформальный.
            Positive = 1, //Положительный.
            PositiveWithWarnings = 2, //Положительный с предупреждениями.
            Negative = 3 //Отрицательный.
        }

        /// <summary>
        /// The numeric values here are written directly into DCs.status.
        /// </summary>
        private enum FnsStatuses
        {
            New = 0, //Только создан.
            Sent = 4, //Отправлен.
            Delivered = 5, //Доставлен.
            AcceptanceFailed = 8, //ФНС отказал в приеме.
            Processed = 9, //ФНС обработал.
            ProcessingFailed = 10, //ФНС отказал в обработке.
            NonFormalProtocol = 11, //Неформализованный протокол
        }

        private const string selectCountMnsDcs =
        @"select count(*) from dcs where DCType = 'MNSReportDC'";

        /// <summary>
        /// The inner query takes, per circulation, the highest number among its transactions'
        /// names. Both left joins keep circulations with no transactions or no protocol. A
        /// circulation with several Protocol documents yields one row per distinct status, and the
        /// row read last sets its status.
        /// </summary>
        private const string selectMaxTransactionAndProtocol =
        @"select distinct dc.id, transactionInfos.transactionNumber as maxtransactionNumber, protocol.fnsProtocol_status as protocolresult
from dcs dc
left join documents protocol on (protocol.dcid = dc.id and protocol.DocumentType = 'Protocol')
left join (
	select transactions.mnsreportdcid as dcId, max(transactionName.number) as transactionNumber
	from transactions 
	inner join transactionnames transactionName on transactionName.Name = transactions.transactionname
	group by transactions.mnsreportdcid)
	transactionInfos on transactionInfos.dcId = dc.Id
where dc.DCType = 'MNSReportDC'";

        private readonly string updateStatus = "update DCs set status = @status where id = @id";

        private const string paramDcId = "id";
        private const string paramStatus = "status";

        /// <summary>
        /// Progress is reported once per 100 rows processed.
        /// </summary>
        private const int progressChunk = 100;
    }
}
