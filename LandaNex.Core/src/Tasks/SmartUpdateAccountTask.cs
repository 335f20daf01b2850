/*
 * Sets a Fns534 report job's account from the report. Once the report's status is past New, its
 * own account is used. Otherwise, or when that account is null, the report manager may reassign
 * the organization and supply the account.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class SmartUpdateAccountTask : Task
    {
        public SmartUpdateAccountTask(IFns534ReportManager reportManager)
        {
            this.reportManager = reportManager;
        }

        protected override object DoExecute(IJob job)
        {
            var report = this.reportManager.Get(((IDCJob)job).DCId);

            IAccount account = null;

            // Relies on the enum's ordering: any status value greater than New counts.
            if (report.Fns534Status > Fns534ReportDCStatus.New)
                account = report.Account;

            if (account == null)
                account = this.reportManager.ReassignOrganizationIfNeeded(report);

            // Overwrites the job's account, and the method returns no result.
            job.Account = account;
            return null;
        }

        private readonly IFns534ReportManager reportManager;
    }
}
