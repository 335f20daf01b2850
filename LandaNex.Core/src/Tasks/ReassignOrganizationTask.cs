/*
 * For an IDCJob, finds its DC and, when one is found, sets the job's Account from
 * ReassignOrganizationIfNeeded; the task always returns null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    internal class ReassignOrganizationTask<TDCManager> : Task where TDCManager : IDCManager
    {
        public ReassignOrganizationTask(TDCManager dcManager)
        {
            this.dcManager = dcManager;
        }

        protected override object DoExecute(IJob job)
        {
            // The cast throws InvalidCastException for a job that does not implement IDCJob.
            var dc = dcManager.FindDC(((IDCJob)job).DCId);
            if (dc != null)
                job.Account = dcManager.ReassignOrganizationIfNeeded(dc);
            return null;
        }

        private readonly TDCManager dcManager;
    }
}
