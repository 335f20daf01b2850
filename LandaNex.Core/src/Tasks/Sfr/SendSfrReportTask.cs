/*
 * Job task that sends an SFR report. DoExecute casts the job to IDCJob, loads its DC as
 * SfrReportDC and passes it with the job's account to ISendSfrReportImpl. The updated DC becomes
 * the task's result.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SendSfrReportTask : Task
    {
        private readonly IDCManager dcManager;
        private readonly ISendSfrReportImpl sendSfrReportImpl;

        public SendSfrReportTask(
            [NotNull] IDCManager dcManager,
            [NotNull] ISendSfrReportImpl sendSfrReportImpl)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.sendSfrReportImpl = sendSfrReportImpl ?? throw new ArgumentNullException(nameof(sendSfrReportImpl));
        }

        protected override object DoExecute(IJob job)
        {
            // A job that is not an IDCJob makes this cast throw InvalidCastException.
            var dc = ((IDCJob)job).GetDC<SfrReportDC>(dcManager);
            return sendSfrReportImpl.Execute(job.GetAccount(), dc);
        }
    }
}
