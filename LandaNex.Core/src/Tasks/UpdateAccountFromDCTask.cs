/*
 * Replaces the job's account with the account of its circulation, loaded by the job's DCId through
 * the circulation manager. The job must be a document job for the cast to succeed.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class UpdateAccountFromDCTask : Task
    {
        public UpdateAccountFromDCTask(IDCManager dcManager)
        {
            this.dcManager = dcManager;
        }

        protected override object DoExecute(IJob job)
        {
            job.Account = dcManager.GetDC(((IDCJob)job).DCId).GetAccount();
            return null;
        }

        private readonly IDCManager dcManager;
    }
}
