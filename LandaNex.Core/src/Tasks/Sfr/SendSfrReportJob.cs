/*
 * Defines the job that sends an SFR report DC. IsActual decides whether the job may still run: the
 * base conditions must hold, and the DC must be sendable with all the data sending needs. The job
 * runs three groups of tasks in this order: the shared before-send tasks, SendSfrReportTask, and
 * then the base class's tasks. CheckAccountDisabledTask is added to the account-update tasks.
 */
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.DocflowDescriptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SendSfrReportJob : SfrReportJob, ISendDCJob
    {
        public override string Text()
        {
            // Fixed display text for the job.
            return "Отправка отчета СФР";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendSfrReportTask;
        }

        /// <summary>
        /// Conditions are checked left to right with short-circuiting. The null check on
        /// sfrReportDC comes before any member access, and GetReport() is called last, only once
        /// every required part is present. The DC is cast directly to SfrReportDC, so a DC of
        /// another type throws instead of yielding false. A registration number that is null or
        /// empty makes the job not actual.
        /// </summary>
        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            var sfrReportDC = (SfrReportDC)dcManager.FindDC(DCId);
            return base.IsActual(dcManager, jobQueueEditor) && sfrReportDC != null && sfrReportDC.CanSend && sfrReportDC.Account != null
                   && sfrReportDC.Organization != null && sfrReportDC.SfrInspection != null
                   && sfrReportDC.MainDocument != null
                   && !string.IsNullOrEmpty(sfrReportDC.GetReport().SfrRegistrationNumber);
        }

        public override JobCategory JobCategory => JobCategory.DCSending;

        /// <summary>
        /// The order sets the run order: before-send tasks, then the send task, then whatever the
        /// base class adds.
        /// </summary>
        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                   .Concat(new[] { typeof(SendSfrReportTask) })
                   .Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            return base.GetUpdateAccountTasksTypes().Concat(new[] { typeof(CheckAccountDisabledTask) });
        }

        /// <summary>
        /// Parameterless constructor reserved for NHibernate materialization. It sets only the job
        /// type.
        /// </summary>
        [OnlyForNHibernate]
        private SendSfrReportJob() : base(JobType.jtStandard)
        {
        }

        /// <summary>
        /// Chains to the two-argument constructor with a null job manager.
        /// </summary>
        public SendSfrReportJob(ISfrReportDC pfrReportDC) : this(pfrReportDC, null)
        {
        }

        public SendSfrReportJob(ISfrReportDC pfrReportDC, IJobManager jobManager)
            : base(JobType.jtStandard, pfrReportDC, Guid.Empty, jobManager)
        {
        }
    }
}
