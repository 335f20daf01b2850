/*
 * Sets an FSS report's check status after a check has run. The report is loaded from the job
 * through the DC manager, its recorded error and warning counts pick one of three statuses, and
 * the FSS manager stores that status. The report is then returned as the task result.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;

    public class CalculateCheckStatusTask : Task
    {
        public CalculateCheckStatusTask(
            IDCManager dcManager, IFssManager fssManager)
        {
            this.dcManager = dcManager;
            this.fssManager = fssManager;
        }

        protected override object DoExecute(IJob job)
        {
            // The cast requires the job to implement IDCJob; any other job fails here with an
            // InvalidCastException before any status is read.
            var dc = ((IDCJob)job).GetDC<IFssDC>(this.dcManager);
            ChangeStatus(dc, this.fssManager);
            return dc;
        }

        private static void ChangeStatus(IFssDC dc, IFssManager fssManager)
        {
            // Errors take priority over warnings: a report with 2 errors and 5 warnings becomes
            // CheckedErrors, and only zero of both gives CheckedOK.
            FssDCStatus status;
            if (dc.GetErrors() > 0)
            {
                status = FssDCStatus.CheckedErrors;
            }
            else if (dc.GetWarnings() > 0)
            {
                status = FssDCStatus.CheckedWarnings;
            }
            else
            {
                status = FssDCStatus.CheckedOK;
            }

            // The status is stored through the FSS manager rather than set on the object, so the
            // change is handled by the manager.
            fssManager.ChangeStatus(dc, status);
        }

        private readonly IDCManager dcManager;
        private readonly IFssManager fssManager;
    }
}
