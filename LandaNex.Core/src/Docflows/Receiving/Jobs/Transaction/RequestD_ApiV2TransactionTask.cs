/*
 * Fetches one transaction's docflow, attaches it to a locally stored document circulation and
 * records it, acting as the main task of the V2 transaction jobs. IsActual combines the base check
 * with a per-type detector, so receipts whose parent document cannot be found are skipped.
 * DoExecute runs a fixed chain: request the docflow, pick the transaction, get or create the
 * circulation, receive the transaction into it, update its status, register the package, and
 * finally publish the transaction on packageInfo for later tasks. Any failure in that chain is
 * logged and rethrown as the converted docflow-saving exception.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction
{
    public class RequestDСApiV2TransactionTask<TDC> : RequestPackageTaskBase
        where TDC : IDC
    {
        public RequestDСApiV2TransactionTask(
            [NotNull] IDCManager dcManager,
            [NotNull] IBadTransactionInfoManager badTransactionInfoManager,
            [NotNull] IDCOrganizationChecker dcOrganizationChecker,
            [NotNull] IRequestTransactionTaskActualityDetector<TDC> taskActualityDetector,
            [NotNull] IKELiteDocflowRequester landaNexDocflowRequester,
            [NotNull] IDCProvider<TDC> dcProvider,
            [NotNull] ITransactionReceiver transactionReceiver,
            [NotNull] IDCStatusUpdater<TDC> statusUpdater,
            [NotNull] IReceivedPackageManager receivedPackageManager,
            [NotNull] IDocflowSavingExceptionConverter docflowSavingExceptionConverter)
            : base(dcManager, badTransactionInfoManager, dcOrganizationChecker)
        {
            if (taskActualityDetector == null) throw new ArgumentNullException("taskActualityDetector");
            if (landaNexDocflowRequester == null) throw new ArgumentNullException("landaNexDocflowRequester");
            if (dcProvider == null) throw new ArgumentNullException("dcProvider");
            if (transactionReceiver == null) throw new ArgumentNullException("transactionReceiver");
            if (statusUpdater == null) throw new ArgumentNullException("statusUpdater");
            if (receivedPackageManager == null) throw new ArgumentNullException("receivedPackageManager");
            if (docflowSavingExceptionConverter == null) throw new ArgumentNullException("docflowSavingExceptionConverter");
            this.taskActualityDetector = taskActualityDetector;
            this.landaNexDocflowRequester = landaNexDocflowRequester;
            this.dcProvider = dcProvider;
            this.transactionReceiver = transactionReceiver;
            this.statusUpdater = statusUpdater;
            this.receivedPackageManager = receivedPackageManager;
            this.docflowSavingExceptionConverter = docflowSavingExceptionConverter;
        }

        /// <summary>
        /// Both checks must pass; the base check runs first and the detector is consulted only when
        /// it returns true. The job must implement IRequestPackageJob or the cast throws.
        /// </summary>
        public override bool IsActual([NotNull] IJob job)
        {
            if(job == null) throw new ArgumentNullException("job");
            var requestPackageJob = (IRequestPackageJob)job;
            return base.IsActual(requestPackageJob) && taskActualityDetector.IsActual(requestPackageJob.PackageInfo);
        }

        protected override object DoExecute(IJob job)
        {
            var requestPackageJob = (IRequestPackageJob)job;
            var account = requestPackageJob.GetAccount();
            var packageInfo = requestPackageJob.PackageInfo;
            try
            {
                log.Info(GetLogMessage("Staring to save transaction", packageInfo, account));
                // Requests the whole docflow for this account and package; the transaction to save
                // is then picked from it using the package id.
                var docflow = landaNexDocflowRequester.Request(account, packageInfo);
                var transaction = docflow.GetFirstTransaction(packageInfo.PackageId);
                // The job's IsInitialTransaction decides here whether a circulation missing from
                // the database is created empty or the call throws DocflowSavingException.
                var dcInBase = dcProvider.GetOrCreateDC(requestPackageJob.IsInitialTransaction(), packageInfo, transaction);
                transactionReceiver.Receive(account, dcInBase, docflow, transaction);
                // Ordered after Receive; if receiving throws, the status is not updated and the
                // package is not registered.
                statusUpdater.UpdateDCStatus(dcInBase);
                receivedPackageManager.Add(transaction.Id, dcInBase);
                // Set only after every saving step has succeeded;
                // AddSendDecryptedContentBackgroundTask reads packageInfo.Transaction, so a failed
                // save leaves it unassigned by this task.
                packageInfo.Transaction = transaction;
                log.Info(GetLogMessage("Transaction saving successfully done", packageInfo, account));
                return dcInBase;
            }
            catch(Exception exception)
            {
                log.Error(GetLogMessage("Error while trying to save transaction", packageInfo, account), exception);
                // The caught exception, including a DocflowSavingException from DCProvider, goes
                // through the converter, and the job sees the converter's result rather than the
                // original exception.
                throw docflowSavingExceptionConverter.ToDocflowSavingException(exception, packageInfo, account);
            }
        }

        /// <summary>
        /// Builds one line naming the transaction, package id, circulation type and id,
        /// organization and account key, so the start, success and error entries for one package
        /// can be matched.
        /// </summary>
        private string GetLogMessage(string messagePrefix, PackageInfo packageInfo, IAccount account)
        {
            return string.Format("{0}. Transaction '{1}' with id '{2}' for dc '{3}' with id '{4}' and organization '{5}' for account '{6}'", messagePrefix, packageInfo.TransactionName, packageInfo.PackageId, packageInfo.DCType, packageInfo.DCId, packageInfo.OrganizationId, account.GetAccountKey());
        }

        private readonly IRequestTransactionTaskActualityDetector<TDC> taskActualityDetector;
        private readonly IKELiteDocflowRequester landaNexDocflowRequester;
        private readonly IDCProvider<TDC> dcProvider;
        private readonly ITransactionReceiver transactionReceiver;
        private readonly IDCStatusUpdater<TDC> statusUpdater;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly IDocflowSavingExceptionConverter docflowSavingExceptionConverter;

        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
