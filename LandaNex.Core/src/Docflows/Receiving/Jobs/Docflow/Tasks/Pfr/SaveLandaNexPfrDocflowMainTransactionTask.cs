/*
 * Creates the PFR report DC for a docflow job from its main transaction. IsActual lets the task
 * run only while no DC with the job's DCId exists. DoExecute picks the main or first transaction
 * and saves an empty DC under the docflow id with that transaction's creation date. It then
 * assigns subjects and receives the transaction into the DC. If anything inside the try fails, the
 * error is logged, a DC already saved is removed, and the exception is rethrown.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Pfr
{
    public class SaveLandaNexPfrDocflowMainTransactionTask : Task
    {
        public SaveLandaNexPfrDocflowMainTransactionTask([NotNull] ITransactionProvider transactionProvider,
           [NotNull] IDCManager<IPFRReportDC> dcManager,
           [NotNull] ITransactionReceiver transactionReceiver,
           [NotNull] IPfrSubjectsAssigner pfrSubjectsAssigner,
           [NotNull] ICoreLogger logger,
           [NotNull] ILogMessageFactory logMessageFactory)
        {
            if(transactionProvider == null)
                throw new ArgumentNullException("transactionProvider");
            if(dcManager == null)
                throw new ArgumentNullException("dcManager");
            if(transactionReceiver == null)
                throw new ArgumentNullException("transactionReceiver");
            if(pfrSubjectsAssigner == null)
                throw new ArgumentNullException("pfrSubjectsAssigner");
            if(logger == null)
                throw new ArgumentNullException("logger");
            if(logMessageFactory == null)
                throw new ArgumentNullException("logMessageFactory");
            this.transactionProvider = transactionProvider;
            this.dcManager = dcManager;
            this.transactionReceiver = transactionReceiver;
            this.pfrSubjectsAssigner = pfrSubjectsAssigner;
            this.logger = logger;
            this.logMessageFactory = logMessageFactory;
        }

        public override bool IsActual(IJob job)
        {
            if(!base.IsActual(job))
                return false;
            // Returning false once the DC exists keeps a repeated run of the job from saving the
            // same docflow again.
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            return !dcManager.Exists(docflowJob.DCId);
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var account = docflowJob.GetAccount();
            // The docflow and transaction are read before the try, so failures here are neither
            // logged by this task nor followed by any removal.
            var docflow = docflowJob.GetDocflowOrThrowException();
            var transaction = transactionProvider.GetMainOrFirst(docflow);
            // Stays null until SaveEmptyDC returns; the catch uses it to tell whether there is a
            // DC to remove.
            IPFRReportDC dc = null;
            try
            {
                logger.Info(CreateMessage("Staring to save main transaction", docflow, account));
                // The DC is keyed by the docflow id and dated by the chosen transaction's creation
                // date.
                dc = dcManager.SaveEmptyDC(docflow.Id, transaction.CreationDate);
                // Subjects are assigned before the transaction is received; if either throws, the
                // DC saved above is removed below.
                pfrSubjectsAssigner.AssignSubjectsOrThrowExceptionFor(dc, account, docflow.OrganizationId, docflow.Description.Recipient);
                transactionReceiver.Receive(account, dc, docflow, transaction);
                logger.Info(CreateMessage("Main transaction saving successfully done", docflow, account));
                // The saved DC is the task's result.
                return dc;
            }
            catch(Exception e)
            {
                logger.Error(CreateMessage("Error while trying to save main transaction", docflow, account), e);
                // If SaveEmptyDC itself threw, dc is still null and nothing is removed.
                if(dc != null)
                    dcManager.Remove(dc);
                // A plain throw rethrows the original exception with its stack trace, unlike
                // GetLandaNexDocflowTask, which throws a converted exception.
                throw;
            }
        }

        /// <summary>
        /// Builds log text through the message factory from the prefix, the docflow and the
        /// account.
        /// </summary>
        private string CreateMessage(string messagePrefix, Models.LandaNexDocflow docflow, IAccount account)
        {
            return logMessageFactory.Create(messagePrefix, docflow, account);
        }

        private readonly ITransactionProvider transactionProvider;
        private readonly IDCManager<IPFRReportDC> dcManager;
        private readonly ITransactionReceiver transactionReceiver;
        private readonly IPfrSubjectsAssigner pfrSubjectsAssigner;
        private readonly ICoreLogger logger;
        private readonly ILogMessageFactory logMessageFactory;
    }
}
