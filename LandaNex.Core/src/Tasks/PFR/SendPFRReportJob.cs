/*
 * The persisted job that sends a PFR report DC. It stays actual only while the DC exists, can be
 * sent, is not empty and has a PFR registration number. It runs the shared before-send tasks, then
 * SendPFRReportDCTask, then the inherited tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public class SendPFRReportJob : PFRReportJob, ISendDCJob
    {
        public SendPFRReportJob(IPFRReportDC pfrReportDC)
            : this(pfrReportDC, null)
        {
        }

        public SendPFRReportJob(IPFRReportDC pfrReportDC, IJobManager jobManager)
            : base(JobType.jtStandard, pfrReportDC, System.Guid.Empty, jobManager)
        {
            // GetText builds the label and the accessor caches it; since GetText never returns
            // null, the label is computed once per job instance.
            textAccessor = new JobTextAccessor(GetText);
        }

        [OnlyForNHibernate]
        private SendPFRReportJob()
            : base(JobType.jtStandard)
        {
            // The field is readonly, so the NHibernate constructor must create the accessor too.
            textAccessor = new JobTextAccessor(GetText);
        }

        public override string Text()
        {
            return textAccessor.GetText();
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendPFRReportDCTask;
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // A found DC of another type makes this cast throw; a missing DC stays null and fails
            // the check below.
            var dc = (PFRReportDC) dcManager.FindDC(DCId);
            return base.IsActual(dcManager, jobQueueEditor)
                   && dc != null
                   && dc.CanSend
                   && !dc.IsEmpty()
                   && !string.IsNullOrEmpty(dc.PfrRegistrationNumber);
        }

        public override JobCategory JobCategory => JobCategory.DCSending;

        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                                 .Concat(new[] {typeof(SendPFRReportDCTask)})
                                 .Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            // The resulting order is AssignPfrDCTask, then UpdateAccountFromDCTask from
            // PFRReportJob, then CheckAccountDisabledTask.
            return new[] {typeof(AssignPfrDCTask)}
                   .Concat(base.GetUpdateAccountTasksTypes())
                   .Concat(new[] {typeof(CheckAccountDisabledTask)});
        }

        private string GetText()
        {
            // Without a DC, the parentheses in the label are empty.
            var formsShortName = DC != null ? ((IPFRReportDC) DC).GetFormsShortName() : string.Empty;
            return "Отправка сведений в ПФР (" + formsShortName + ")";
        }

        [NotNull]
        private readonly JobTextAccessor textAccessor;
    }
}
