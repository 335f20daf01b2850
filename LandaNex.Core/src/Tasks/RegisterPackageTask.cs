/*
 * Task that records the job's package mark on its account through the account manager. The job
 * must be an IRequestPackageJob, otherwise the cast throws. RequestPackageJobBase schedules this
 * task only when the mark is non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RegisterPackageTask : Task
    {
        public RegisterPackageTask(IAccountManager accountManager)
        {
            this.accountManager = accountManager;
        }

        protected override object DoExecute(IJob job)
        {
            accountManager.SetPackageMark(job.GetAccount(), ((IRequestPackageJob)job).PackageMark);
            return null;
        }

        private readonly IAccountManager accountManager;
    }
}
