/*
 * Job that sends an FNS 534 submission circulation to the inspection. It defines the task chain:
 * the common before-send tasks, a send-access-rights check, the send task itself, and then the
 * base tasks. It also names the organization as the subject, adds an account-disabled check to the
 * account-update tasks, and builds its display text from the submission's form name.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class SendFns534SubmissionDCJob : SendDCJob
    {
        /// <summary>
        /// The submission document is passed to the base class together with the circulation.
        /// </summary>
        public SendFns534SubmissionDCJob(IFns534SubmissionDC dc) 
            : base(dc, dc.GetSubmission())
        {
        }

        [OnlyForNHibernate]
        protected SendFns534SubmissionDCJob()
        {
        }

        /// <summary>
        /// The continuation policy is parameterised by IAccessRightsException, so failures from
        /// access-rights checks get their own handling when the job is continued.
        /// </summary>
        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // A hard cast to the concrete Fns534SubmissionDC. Any other IDC implementation
            // returned by the manager throws InvalidCastException, while a missing circulation
            // yields an empty subject array.
            var fns534SubmissionDC = (Fns534SubmissionDC)dcManager.FindDC(DCId);
            if (fns534SubmissionDC != null)
                return new[] {fns534SubmissionDC.Organization};
            return new ISubject[0];
        }

        public override string Text()
        {
            return "Отправка представления в инспекцию (" + GetFormName() + ")";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendFns534SubmissionDCTask;
        }

        /// <summary>
        /// Order matters here: the access-rights check runs before SendFns534SubmissionDCTask, so a
        /// refused send stops before any package is built or sent.
        /// </summary>
        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                                 .Concat(new[]
                                     {
                                         typeof(VerifySendAccessRightsTask<IFns534SubmissionDC>),
                                         typeof(SendFns534SubmissionDCTask),
                                     })
                                 .Concat(base.GetTaskTypesInternal());
        }

        /// <summary>
        /// CheckAccountDisabledTask runs after the base account-update tasks.
        /// </summary>
        protected override IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            return base.GetUpdateAccountTasksTypes()
                       .Concat(new[]
                           {
                               typeof(CheckAccountDisabledTask)
                           });
        }

        /// <summary>
        /// Falls back to a fixed text when DC is not a submission circulation or FormName is null.
        /// If GetSubmission itself returns null, the FormName access throws.
        /// </summary>
        private string GetFormName()
        {
            var fns534DC = DC as IFns534SubmissionDC;

            return fns534DC?.GetSubmission().FormName ?? "Неизвестное имя формы";
        }
    }
}
