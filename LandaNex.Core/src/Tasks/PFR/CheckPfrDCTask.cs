/*
 * Runs a PFR report check by loading the job's DC as IPFRReportDC through the DC manager. It hands
 * that DC and the job's account to ICheckPfrTaskImpl, whose result becomes the task result.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class CheckPfrDCTask : Task
    {
        public CheckPfrDCTask(
            [NotNull] IDCManager dcManager,
            [NotNull] ICheckPfrTaskImpl taskImpl
        )
        {
            // Both dependencies are rejected when null, so DoExecute needs no checks of its own.
            if (dcManager == null)
                throw new ArgumentNullException(nameof(dcManager));
            if (taskImpl == null)
                throw new ArgumentNullException(nameof(taskImpl));
            this.dcManager = dcManager;
            this.taskImpl = taskImpl;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must implement IDCJob; otherwise this cast throws InvalidCastException.
            var pfrReportDC = ((IDCJob) job).GetDC<IPFRReportDC>(dcManager);
            var account = job.GetAccount();
            return taskImpl.Execute(pfrReportDC, account);
        }

        private readonly IDCManager dcManager;
        private readonly ICheckPfrTaskImpl taskImpl;
    }
}
