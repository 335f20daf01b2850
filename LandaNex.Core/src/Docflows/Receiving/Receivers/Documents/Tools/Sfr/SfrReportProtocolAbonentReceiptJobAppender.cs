/*
 * Queues a job to send the SFR report protocol abonent receipt unless the docflow already has a
 * transaction of that type. The check looks only at transaction types across all transactions.
 * Every call on a docflow without such a transaction adds a new job, and AddJob's result is
 * ignored.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Sfr
{
    public class SfrReportProtocolAbonentReceiptJobAppender : ISfrReportProtocolAbonentReceiptJobAppender
    {
        public SfrReportProtocolAbonentReceiptJobAppender([NotNull] IJobManager jobManager, [NotNull] IJobQueueEditor jobQueueEditor)
        {
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException(nameof(jobQueueEditor));
            this.jobManager = jobManager ?? throw new ArgumentNullException(nameof(jobManager));
        }

        public void AppendJobIfNeeded(ISfrReportDC dc, LandaNexDocflow docflow)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));

            var containsProtocolAbonentReceipt = docflow.Transactions.Any(x => x.Type == TransactionType.SfrReport.ProtocolAbonentReceipt);
            if (containsProtocolAbonentReceipt)
                return;

            jobQueueEditor.AddJob(new SendSfrReportProtocolAbonentReceiptJob(dc, jobManager));
        }

        private readonly IJobManager jobManager;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
