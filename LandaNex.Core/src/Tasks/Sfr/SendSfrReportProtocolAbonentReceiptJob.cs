/*
 * Defines a persisted DC job that sends one receipt task for an SFR report's protocol, placing
 * that task ahead of the tasks inherited from PersistedDCJob and treating it as the job's main
 * task.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    /// <summary>
    /// Job that acknowledges receipt of the fund's protocol by sending a single receipt
    /// transaction.
    /// </summary>
    public class SendSfrReportProtocolAbonentReceiptJob : PersistedDCJob
    {
        public override string Text()
        {
            return "Отправка уведомления о доставке протокола СФР";
        }

        /// <summary>
        /// Only the receipt task counts as main; the inherited tasks that run after it never do.
        /// </summary>
        public override bool IsMainTask(ITask task)
        {
            return task is SendSfrReportProtocolAbonentReceiptTask;
        }

        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            // The receipt task runs before the base job's tasks.
            return new[] { typeof(SendSfrReportProtocolAbonentReceiptTask) }
                .Concat(base.GetTaskTypesInternal());
        }

        /// <summary>
        /// Parameterless constructor kept for NHibernate materialization only.
        /// </summary>
        [OnlyForNHibernate]
        private SendSfrReportProtocolAbonentReceiptJob() : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// Chains to the two-argument constructor with a null job manager, so the base constructor
        /// receives null in that position.
        /// </summary>
        public SendSfrReportProtocolAbonentReceiptJob(ISfrReportDC sfrReportDC) : this(sfrReportDC, null)
        {
        }

        /// <summary>
        /// Passes the standard job type and Guid.Empty to the base in the same pattern as
        /// SendSfrReportJob, so the jobs differ mainly in their task lists.
        /// </summary>
        public SendSfrReportProtocolAbonentReceiptJob(ISfrReportDC sfrReportDC, IJobManager jobManager) : base(
            JobType.jtStandard,
            sfrReportDC,
            Guid.Empty,
            jobManager)
        {
        }
    }
}
