/*
 * Sends a PFR report by loading the job's DC as the concrete PFRReportDC. It passes that DC and
 * the job's account to ISendPfrReportImpl and returns that call's result.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class SendPFRReportDCTask : Task
    {
        public SendPFRReportDCTask(
            IDCManager dcManager,
            ISendPfrReportImpl sendPfrReportImpl
        )
        {
            this.dcManager = dcManager;
            this.sendPfrReportImpl = sendPfrReportImpl;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must implement IDCJob, or this cast throws.
            var pfrReportDC = ((IDCJob)job).GetDC<PFRReportDC>(dcManager);
            var account = job.GetAccount();
            return sendPfrReportImpl.Execute(account, pfrReportDC);
        }

        private readonly IDCManager dcManager;
        private readonly ISendPfrReportImpl sendPfrReportImpl;
    }
}
