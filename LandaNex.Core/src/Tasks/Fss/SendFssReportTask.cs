/*
 * Runs the FSS report send as a job task: it loads the job's report through the DC manager and
 * passes it, together with the job's account, to the send implementation.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    internal class SendFssReportTask : Task
    {
        public SendFssReportTask(IDCManager dcManager, ISendFssReportImpl sendFssReportImpl)
        {
            this.dcManager = dcManager;
            this.sendFssReportImpl = sendFssReportImpl;
        }

        /// <summary>
        /// Execute returns the same report object, which becomes this task's result.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            // The job must implement IDCJob; otherwise the cast throws before anything is sent.
            var dc = ((IDCJob)job).GetDC<IFssDC>(this.dcManager);
            return this.sendFssReportImpl.Execute(job.GetAccount(), dc);
        }
        private readonly IDCManager dcManager;
        private readonly ISendFssReportImpl sendFssReportImpl;
    }
}
