/*
 * Adds a query to the job queue editor: whether a package-request job for a given circulation id
 * and transaction name is already queued.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using System;


    using JetBrains.Annotations;

    internal static class RequestPackageJobUtility
    {
        internal static bool ContainsRequestPackageJob([NotNull] this IJobQueueEditor jobQueueEditor, Guid dcId, string transactionName)
        {
            // Extension methods can be called on a null receiver, so null is rejected explicitly.
            if (jobQueueEditor == null)
                throw new ArgumentNullException("jobQueueEditor");
            return jobQueueEditor.HaveMatchingJob(
                job =>
                    {
                        // Only package-request jobs count. Both the circulation id and the
                        // transaction name must match, and the names are compared with ordinal
                        // string equality.
                        if (job is IRequestPackageJob)
                        {
                            var requestPackageJob = (IRequestPackageJob)job;
                            var documentId = requestPackageJob.PackageInfo.DCId;
                            var packageTransactionName = requestPackageJob.PackageInfo.TransactionName;
                            if (documentId == dcId && packageTransactionName == transactionName)
                                return true;
                        }
                        return false;
                    });
        }
    }
}
