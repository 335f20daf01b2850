/*
 * Removes the bad-transaction record for the job's PackageInfo and returns null; the cast throws
 * for any job that does not implement IRequestPackageJob.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RemoveBadTransactionInfoTask : Task
    {
        public RemoveBadTransactionInfoTask(IBadTransactionInfoManager badTransactionInfoManager)
        {
            this.badTransactionInfoManager = badTransactionInfoManager;
        }

        protected override object DoExecute(IJob job)
        {
            badTransactionInfoManager.Remove(((IRequestPackageJob)job).PackageInfo);

            return null;
        }

        private readonly IBadTransactionInfoManager badTransactionInfoManager;
    }
}
