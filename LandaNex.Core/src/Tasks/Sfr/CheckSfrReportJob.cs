/*
 * Defines a standard-priority persisted job that checks an SFR report document circulation. It
 * names itself after the report form, stays actual only while the circulation can still be
 * checked, and runs CheckSfrReportTask ahead of the base job's tasks.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class CheckSfrReportJob : PersistedDCJob
    {
        /// <summary>
        /// Passes Guid.Empty in the slot where SendStatDeliveryNotificationJob passes a parent
        /// document id.
        /// </summary>
        public CheckSfrReportJob([NotNull] ISfrReportDC dc, IJobManager jobManager = null)
            : base(JobType.jtStandard, dc, Guid.Empty, jobManager)
        {}

        // для NHibernate
        [OnlyForNHibernate]
        private CheckSfrReportJob() : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            // When DC is null the parentheses stay empty.
            return "Проверка сведений СФР (" + (DC != null ? ((ISfrReportDC)DC).GetReport().FormName : "") + ")";
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // Looks the circulation up again by DCId instead of using DC. If it is no longer
            // found, or can no longer be checked, the job stops being actual.
            var dc = dcManager.FindDC(DCId);
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanCheck;
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckSfrReportTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            return new[] { typeof(CheckSfrReportTask) }.Concat(base.GetTaskTypesInternal());
        }
    }
}
