/*
 * Prepares and starts sending a stat report. It resolves the circulation, fills its inspection
 * from the organization, requests the inspection's cryptography certificates for the account, then
 * hands the send to the implementation and returns its result.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class SendStatReportTask : Task
    {
        private readonly ISendStatReportTaskImpl taskImpl;
        private readonly IStatReportDCManager dcManager;
        private readonly ICertificatesInquirer certificatesInquirer;

        public SendStatReportTask(ISendStatReportTaskImpl taskImpl, IStatReportDCManager dcManager, ICertificatesInquirer certificatesInquirer)
        {
            this.taskImpl = taskImpl;
            this.dcManager = dcManager;
            this.certificatesInquirer = certificatesInquirer;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            var dc = ((IDCJob)job).GetDC<IStatReportDC>(dcManager);
            // Must run before dc.Inspection is read, and the inspection can still be null
            // afterwards.
            dcManager.AssignInspectionFromDCOrganization(dc);
            var inspection = dc.Inspection;
            // With no inspection there is no subject id for the certificate request, so the task
            // fails with ApplicationException.
            if (inspection == null)
                throw new ApplicationException($"Не определена инспекция для документооборота {dc}");
            // The return value is not used here.
            certificatesInquirer.GetInspectionCryptographyCertificates(account, inspection.SubjectId);

            return taskImpl.Execute(dc, account);
        }
    }
}
