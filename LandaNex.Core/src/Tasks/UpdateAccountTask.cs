/*
 * Reloads the job's account by its Id from the account manager and stores the returned instance
 * back on the job, so later tasks use that instance.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class UpdateAccountTask : Task
    {
        public UpdateAccountTask(IAccountManager accountManager)
        {
            this.accountManager = accountManager;
        }

        protected override object DoExecute(IJob job)
        {
            job.Account = this.accountManager.GetAccount(job.GetAccount().Id);
            return null;
        }

        private readonly IAccountManager accountManager;
    }
}
