/*
 * Receives every transaction of a requested docflow, except the one at index 0, into the DC that
 * already exists under the job's DCId. Each transaction is received on its own. A failure is
 * turned into a DocflowSavingException by the converter and kept in a map instead of stopping the
 * loop. The map is stored on the job as TransactionToExceptionMap, so the task finishes and logs
 * success even when some transactions failed.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class SaveLandaNexDocflowRemainingTransactionsTask<TDC> : Task
        where TDC : IDC
    {
        /// <summary>
        /// Every dependency is required; a null one fails construction with ArgumentNullException
        /// naming that parameter.
        /// </summary>
        public SaveLandaNexDocflowRemainingTransactionsTask(
            [NotNull] IDCManager<TDC> dcManager,
            [NotNull] ITransactionReceiver transactionReceiver,
            [NotNull] IDocflowSavingExceptionConverter docflowSavingExceptionConverter,
            [NotNull] ICoreLogger logger,
            [NotNull] CommonTools.ILogMessageFactory logMessageFactory)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (transactionReceiver == null)
                throw new ArgumentNullException("transactionReceiver");
            if (docflowSavingExceptionConverter == null)
                throw new ArgumentNullException("docflowSavingExceptionConverter");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (logMessageFactory == null)
                throw new ArgumentNullException("logMessageFactory");

            this.dcManager = dcManager;
            this.transactionReceiver = transactionReceiver;
            this.docflowSavingExceptionConverter = docflowSavingExceptionConverter;
            this.logger = logger;
            this.logMessageFactory = logMessageFactory;
        }

        protected override object DoExecute(IJob job)
        {
            var requestJob = (RequestLandaNexDocflowJobBase)job;
            IAccount account = requestJob.GetAccount();
            LandaNexDocflow docflow = requestJob.GetDocflowOrThrowException();
            // The DC is fetched with Get rather than created, so it must already exist under DCId
            // when this task runs.
            TDC dc = dcManager.Get(requestJob.DCId);

            logger.Info(CreateMessage("Staring to save remaining transactions", docflow, account));
            // The map is assigned even when empty, so the job always carries the outcome of this
            // run rather than an older one.
            requestJob.TransactionToExceptionMap = TrySaveTransactions(docflow, account, dc);
            logger.Info(CreateMessage("Remaining transactions saving successfully done", docflow, account));

            // Returns the same DC instance the transactions were received into.
            return dc;
        }

        /// <summary>
        /// Walks Transactions from index 1 upward. For an array of three transactions only indices
        /// 1 and 2 are received, and an array of zero or one transaction yields an empty map.
        /// </summary>
        private IDictionary<LandaNexTransaction, DocflowSavingException> TrySaveTransactions(LandaNexDocflow docflow, IAccount account, TDC dc)
        {
            var transactionToExceptionMap = new Dictionary<LandaNexTransaction, DocflowSavingException>();
            for (int i = 1; i < docflow.Transactions.Length; ++i)
            {
                LandaNexTransaction transaction = docflow.Transactions[i];
                try
                {
                    transactionReceiver.Receive(account, dc, docflow, transaction);
                }
                catch (Exception ex)
                {
                    // Any exception is caught and converted together with the transaction, docflow
                    // and account for context, then stored under that transaction so the loop
                    // moves on to the next index.
                    transactionToExceptionMap[transaction] = docflowSavingExceptionConverter.ToDocflowSavingException(ex, transaction, docflow, account);
                }
            }
            return transactionToExceptionMap;
        }

        private string CreateMessage(string messagePrefix, LandaNexDocflow docflow, IAccount account)
        {
            return logMessageFactory.Create(messagePrefix, docflow, account);
        }

        private readonly IDCManager<TDC> dcManager;
        private readonly ITransactionReceiver transactionReceiver;
        private readonly IDocflowSavingExceptionConverter docflowSavingExceptionConverter;
        private readonly ICoreLogger logger;
        private readonly CommonTools.ILogMessageFactory logMessageFactory;
    }
}
