/*
 * Defines the job that sends a stat report circulation. It is built from the circulation and its
 * report and runs the common before-send tasks, an access-rights check and SendStatReportTask,
 * followed by the base job's tasks. It also adds an account-disabled check to the account update
 * tasks. An access-rights exception does not lead to a repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    internal class SendStatReportJob : SendDCJob
    {
        /// <summary>
        /// A helper per job instance that caches the generated name between Text calls.
        /// </summary>
        private readonly StatReportDCJobTextHelper jobTextHelper = new StatReportDCJobTextHelper();

        public SendStatReportJob(
            [NotNull] IStatReportDC dc)
            : this(dc, null)
        {
        }

        public SendStatReportJob(
            [NotNull] IStatReportDC dc, [CanBeNull] IJobManager jobManager)
            : base(dc, dc.GetReport(), jobManager)
        {
        }

        // необходимо для NHibernate
        [OnlyForNHibernate]
        protected SendStatReportJob()
        {
        }

        public override string Text()
        {
            // Uses the form name in the template when the circulation has one; otherwise, or when
            // DC is null, it uses the fixed default text.
            return jobTextHelper.GenerateJobName(DC, "Отправка отчета ({0})", "Отправка отчета Росстат в инспекцию");
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendStatReportTask;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The cast to the concrete StatReportDC throws for any other IStatReportDC
            // implementation. A circulation that is not found gives an empty subject array rather
            // than null.
            var dc = (StatReportDC)dcManager.FindDC(DCId);
            return dc != null ? new ISubject[] { dc.Organization } : new ISubject[0];
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            // Exceptions of type IAccessRightsException are excluded from repetition for this job.
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Order matters. The before-send tasks come first, then the rights check, which is
            // listed ahead of SendStatReportTask.
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                .Concat(new[]
                    {
                        typeof(VerifySendAccessRightsTask<IStatReportDC>),
                        typeof(SendStatReportTask)
                    })
                .Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // The account-disabled check is appended after the base update tasks.
            return base.GetUpdateAccountTasksTypes().Concat(new[] { typeof(CheckAccountDisabledTask) });
        }
    }
}
