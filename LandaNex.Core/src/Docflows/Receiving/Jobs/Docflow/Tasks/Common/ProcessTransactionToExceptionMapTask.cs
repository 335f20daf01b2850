/*
 * Records the outcome of transaction processing for a docflow job. The job's docflow is first
 * passed to the bad-DC service's removal call. The job's transaction-to-exception map is then
 * saved for the account only when it has entries.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class ProcessTransactionToExceptionMapTask : Task
    {
        public ProcessTransactionToExceptionMapTask([NotNull] IBadDCDatabaseService badDCDatabaseService)
        {
            if(badDCDatabaseService == null)
                throw new ArgumentNullException("badDCDatabaseService");
            this.badDCDatabaseService = badDCDatabaseService;
        }

        protected override object DoExecute(IJob job)
        {
            var docflowJob = (RequestLandaNexDocflowJobBase)job;
            var docflow = docflowJob.GetDocflowOrThrowException();
            var transactionToExceptionMap = docflowJob.TransactionToExceptionMap;
            badDCDatabaseService.RemoveBadDC(docflow);
            // With an empty map only the removal call above runs, and nothing is saved.
            if(transactionToExceptionMap.Count > 0)
                badDCDatabaseService.SaveOrUpdateBadTransactions(docflowJob.GetAccount(), docflow, transactionToExceptionMap);
            return null;
        }

        private readonly IBadDCDatabaseService badDCDatabaseService;
    }
}
