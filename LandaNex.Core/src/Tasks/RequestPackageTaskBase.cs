/*
 * Base task for running package-request jobs. It decides whether a job is still worth running,
 * loads the job's circulation before execution, and afterwards checks ownership and marks the
 * circulation unread. The circulation is cached in a field between PreExecute and PostExecute.
 * Calls for different jobs must therefore not overlap on one instance.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr;

    public abstract class RequestPackageTaskBase : Task
    {
        protected RequestPackageTaskBase(IDCManager dcManager, IBadTransactionInfoManager badTransactionInfoManager, IDCOrganizationChecker dcOrganizationChecker)
        {
            this.dcManager = dcManager;
            this.badTransactionInfoManager = badTransactionInfoManager;
            this.dcOrganizationChecker = dcOrganizationChecker;
        }

        public override bool IsActual(IJob job)
        {
            var requestPackageJob = (IRequestPackageJob)job;
            var actuality = this.GetActuality(requestPackageJob);
            // A job that could become actual is recorded through the bad-transaction manager, and
            // is reported as not actual this time.
            if (actuality == Actuality.CanBeActual)
                this.badTransactionInfoManager.UpdateOrCreate(requestPackageJob.PackageInfo, null);
            return actuality == Actuality.IsActual;
        }

        protected override void PreExecute(IJob job)
        {
            var requestPackageJob = (IRequestPackageJob)job;
            this.dc = this.FindDC(requestPackageJob);
            // An initial transaction is actual even when its circulation does not exist yet, so
            // its ownership check waits until PostExecute.
            if (!requestPackageJob.IsInitialTransaction())
                this.CheckDCAccountIsExpected(job.GetAccount());
        }

        protected override void PostExecute(IJob job)
        {
            var requestPackageJob = (IRequestPackageJob)job;
            if (requestPackageJob.IsInitialTransaction())
                this.CheckDCAccountIsExpected(job.GetAccount());
            this.MakeDCUnread(requestPackageJob);
            // Cleared so the next job does not see this job's circulation.
            this.dc = null;
        }

        protected virtual Actuality GetActuality(IRequestPackageJob job)
        {
            if (this.dcManager.Exists(job.PackageInfo.DCId) || job.IsInitialTransaction())
                return Actuality.IsActual;
            return Actuality.CanBeActual;
        }

        private void MakeDCUnread(IRequestPackageJob requestPackageJob)
        {
            // Looks the circulation up again if PreExecute found none, so one that appeared during
            // execution is still marked unread.
            if (this.dc == null)
                this.dc = this.FindDC(requestPackageJob);
            if (this.dc != null)
                this.dcManager.ChangeReadState(false, this.dc);
        }

        private IDC FindDC(IRequestPackageJob requestPackageJob)
        {
            return this.dcManager.FindDC(requestPackageJob.PackageInfo.DCId);
        }

        private void CheckDCAccountIsExpected(IAccount account)
        {
            // With no circulation there is nothing to check, and no error is raised.
            if (this.dc != null)
                this.dcOrganizationChecker.Check(this.dc, account);
        }

        private IDC dc;
        private readonly IDCManager dcManager;
        private readonly IBadTransactionInfoManager badTransactionInfoManager;
        private readonly IDCOrganizationChecker dcOrganizationChecker;
    }
}
