/*
 * A persisted job that checks an FNS 534 submission. It is keyed to the DC and its submission id.
 * Its task list runs access-rights verification and then the check task, ahead of the base tasks.
 * The job stays actual only while the DC exists and reports CanCheck, and it is not repeated after
 * an access-rights exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class CheckFns534SubmissionJob : PersistedDCJob
    {
        /// <summary>
        /// GetSubmission is called while building the base call, so the DC must already have a
        /// submission when the job is created.
        /// </summary>
        public CheckFns534SubmissionJob(IFns534SubmissionDC dc)
            : base(JobType.jtStandard, dc, dc.GetSubmission().Id)
        {
        }

        /// <summary>
        /// Reserved for NHibernate materialization, as its attribute marks; it sets no DC.
        /// </summary>
        [OnlyForNHibernate]
        private CheckFns534SubmissionJob()
            : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            // The user-facing text is in Russian. The form name comes from GetFormName, which
            // supplies a fallback when the name is unknown.
            return "Проверка представления (" + GetFormName() + ")";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckFns534SubmissionTask;
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            if (dcManager == null)
            {
                throw new ArgumentNullException("dcManager");
            }
            if (jobQueueEditor == null)
            {
                throw new ArgumentNullException("jobQueueEditor");
            }
            var dc = dcManager.FindDC(DCId);
            // The DC is looked up before the base check runs. The job is actual only if the base
            // check passes, the DC still exists and CanCheck is true.
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanCheck;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The DC is fetched as the concrete Fns534SubmissionDC here, while the other members
            // of this job use the interface.
            var dc = GetDC<Fns534SubmissionDC>(dcManager);
            return new ISubject[] { dc.Organization };
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Order matters: access rights are verified before the check runs, and the base task
            // types come last.
            return new[] {typeof (VerifyCheckAccessRightsTask<IFns534SubmissionDC>), typeof (CheckFns534SubmissionTask),}
                .Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof (ReassignOrganizationTask<IFns534SubmissionDCManager>);
        }

        private string GetFormName()
        {
            // The fallback name is used when DC is null, is not an IFns534SubmissionDC, or its
            // submission has no FormName.
            return (DC as IFns534SubmissionDC)?.GetSubmission().FormName ?? "Неизвестное имя формы";
        }
    }
}
