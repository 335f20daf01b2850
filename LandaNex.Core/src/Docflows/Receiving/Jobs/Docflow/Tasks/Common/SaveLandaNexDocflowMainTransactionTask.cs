/*
 * Creates the DC for a requested docflow and receives its main transaction into it, as one task of
 * a docflow request job. IsActual lets the task run only while no DC exists under the job's DCId.
 * DoExecute first saves an empty DC and then hands the account, DC, docflow and transaction to the
 * transaction receiver. A failure after the DC is saved deletes that DC again and rethrows the
 * exception. Each step is logged through the log message factory.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class SaveLandaNexDocflowMainTransactionTask<TDC> : Task
        where TDC : IDC
    {
        /// <summary>
        /// Every dependency is required; a null one fails construction with ArgumentNullException
        /// naming that parameter.
        /// </summary>
        public SaveLandaNexDocflowMainTransactionTask(
            [NotNull] ITransactionProvider transactionProvider,
            [NotNull] IDCManager<TDC> dcManager,
            [NotNull] ITransactionReceiver transactionReceiver,
            [NotNull] ICoreLogger logger,
            [NotNull] CommonTools.ILogMessageFactory logMessageFactory)
        {
            if (transactionProvider == null)
                throw new ArgumentNullException("transactionProvider");
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (transactionReceiver == null)
                throw new ArgumentNullException("transactionReceiver");
            if (logger == null)
                throw new ArgumentNullException("logger");
            if (logMessageFactory == null)
                throw new ArgumentNullException("logMessageFactory");

            this.transactionProvider = transactionProvider;
            this.dcManager = dcManager;
            this.transactionReceiver = transactionReceiver;
            this.logger = logger;
            this.logMessageFactory = logMessageFactory;
        }

        /// <summary>
        /// Once the base check passes, the job is cast to RequestLandaNexDocflowJobBase, so any
        /// other job type throws InvalidCastException here. When a DC already exists under DCId the
        /// task is no longer actual, so a job that already holds its DC skips this step.
        /// </summary>
        public override bool IsActual(IJob job)
        {
            if (!base.IsActual(job))
                return false;

            var requestJob = (RequestLandaNexDocflowJobBase)job;
            return !dcManager.Exists(requestJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            var requestJob = (RequestLandaNexDocflowJobBase)job;
            // Account, docflow and transaction are read outside the try block, so a failure in
            // these calls is not logged by this task and nothing is removed.
            IAccount account = requestJob.GetAccount();
            LandaNexDocflow docflow = requestJob.GetDocflowOrThrowException();
            LandaNexTransaction transaction = transactionProvider.GetMainOrFirst(docflow);
            // Starts as default so the catch block can tell whether SaveEmptyDC returned before
            // the failure.
            TDC dc = default(TDC);

            try
            {
                logger.Info(CreateMessage("Staring to save main transaction", docflow, account));
                // The empty DC takes the transaction's CreationDate and must exist before Receive,
                // which writes into it; if Receive throws, it is removed below.
                dc = dcManager.SaveEmptyDC(docflow.Id, transaction.CreationDate);
                transactionReceiver.Receive(account, dc, docflow, transaction);
                logger.Info(CreateMessage("Main transaction saving successfully done", docflow, account));
                // The saved DC, now holding the received main transaction, is the task's result.
                return dc;
            }
            catch (Exception ex)
            {
                logger.Error(CreateMessage("Error while trying to save main transaction", docflow, account), ex);
                // If SaveEmptyDC itself threw, dc is still default and there is nothing to remove.
                if (dc != null)
                    dcManager.Remove(dc);
                // A bare throw rethrows the original exception with its stack trace once the DC
                // has been removed.
                throw;
            }
        }

        /// <summary>
        /// Every log line goes through the factory with the same docflow and account, so only the
        /// prefix differs between calls.
        /// </summary>
        private string CreateMessage(string messagePrefix, LandaNexDocflow docflow, IAccount account)
        {
            return logMessageFactory.Create(messagePrefix, docflow, account);
        }

        private readonly ITransactionProvider transactionProvider;
        private readonly IDCManager<TDC> dcManager;
        private readonly ITransactionReceiver transactionReceiver;
        private readonly ICoreLogger logger;
        private readonly CommonTools.ILogMessageFactory logMessageFactory;
    }
}
