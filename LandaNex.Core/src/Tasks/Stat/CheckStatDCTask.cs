/*
 * Job task that runs the statistics report check. It resolves the report circulation and account
 * from the job and builds the Extern API v2 stat report checker for that account. It then
 * delegates the check to the injected implementation and updates the status of the circulation
 * that implementation returns.
 */
using KE.API.ExternDocflowServiceV2;
using KE.API.TransportObjects.DocflowDescriptions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class CheckStatDCTask : Task
    {
        public CheckStatDCTask(IWebTransportFactory webTransportFactory, IStatReportDCManager dcManager, ICheckSimpleDCApiTaskImpl<IStatReportDC> taskImpl,
                               IDCStatusUpdater<IStatReportDC> statusUpdater)
        {
            this.statusUpdater = statusUpdater;
            this.webTransportFactory = webTransportFactory;
            this.dcManager = dcManager;
            this.taskImpl = taskImpl;
        }

        protected override object DoExecute(IJob job)
        {
            // The job must be an IDCJob; any other type makes the cast throw.
            var currentJob = (IDCJob)job;
            var dc = currentJob.GetDC<IStatReportDC>(dcManager);
            var account = job.GetAccount();
            IExternDocflowApiV2Checker checker = webTransportFactory.CreateExternApiV2Service(account).StatReportDocflowChecker;
            IStatReportDC result = taskImpl.DoExecute(dc, account, checker);
            // The status is updated on the returned circulation, not on the one loaded from the
            // job, and that same object is the task's result.
            statusUpdater.UpdateDCStatus(result);
            return result;
        }

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IStatReportDCManager dcManager;
        private readonly ICheckSimpleDCApiTaskImpl<IStatReportDC> taskImpl;
        private readonly IDCStatusUpdater<IStatReportDC> statusUpdater;
    }
}
