/*
 * Job task that sends the abonent receipt for an SFR report protocol. DoExecute treats the job as
 * an IDCJob, loads its DC as SfrReportDC through the DC manager, and hands it to the
 * implementation together with the job's account. The DC returned by the implementation becomes
 * the task's result.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SendSfrReportProtocolAbonentReceiptTask : Task
    {
        private readonly IDCManager dcManager;
        private readonly ISendSfrReportProtocolAbonentReceiptTaskImpl sendSfrReportProtocolAbonentReceiptTaskImpl;

        public SendSfrReportProtocolAbonentReceiptTask(
            [NotNull] IDCManager dcManager,
            [NotNull] ISendSfrReportProtocolAbonentReceiptTaskImpl sendSfrReportProtocolAbonentReceiptTaskImpl)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.sendSfrReportProtocolAbonentReceiptTaskImpl = sendSfrReportProtocolAbonentReceiptTaskImpl ?? throw new ArgumentNullException(nameof(sendSfrReportProtocolAbonentReceiptTaskImpl));
        }

        protected override object DoExecute(IJob job)
        {
            // The cast assumes the job is an IDCJob. Any other job type throws
            // InvalidCastException here.
            var dc = ((IDCJob)job).GetDC<SfrReportDC>(dcManager);
            return sendSfrReportProtocolAbonentReceiptTaskImpl.Execute(job.GetAccount(), dc);
        }
    }
}
