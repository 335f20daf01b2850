/*
 * Runs the send step of a submission job. It loads the circulation and requires an inspection on
 * it. It then checks the account's MRI code against the parsed submission and validates and stores
 * the submission's file name. Only after these steps does it hand the account and circulation to
 * the send implementation, whose result it returns. All five collaborators are required at
 * construction.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public class SendFns534SubmissionDCTask : Task
    {
        public SendFns534SubmissionDCTask(
            [NotNull] IFns534SubmissionDCManager dcManager,
            [NotNull] IFnsDocumentFilenameManager filenameManager,
            [NotNull] IFnsDocumentMriCodeChecker mriCodeChecker,
            [NotNull] IFormatsDocumentGetter formatsDocumentGetter,
            [NotNull] ISendFns534SubmissionDCTaskImpl sendTaskImpl)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
            this.filenameManager = filenameManager ?? throw new ArgumentNullException(nameof(filenameManager));
            this.mriCodeChecker = mriCodeChecker ?? throw new ArgumentNullException(nameof(mriCodeChecker));
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
            this.sendTaskImpl = sendTaskImpl ?? throw new ArgumentNullException(nameof(sendTaskImpl));
        }

        /// <summary>
        /// The job must implement IDCJob, otherwise the cast throws. Every check runs before
        /// sendTaskImpl.Execute, so any failure here leaves nothing sent.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            var dc = ((IDCJob)job).GetDC<IFns534SubmissionDC>(dcManager);
            // A circulation without an inspection is refused with an ApplicationException that
            // includes the circulation in its message.
            if (dc.Inspection == null)
                throw new ApplicationException($"Не определена инспекция для документооборота {dc}");
            var account = job.GetAccount();
            var submission = dc.GetSubmission();
            CheckMriCode(account, submission);
            // The file name is stored before sending. If the send then fails, the stored name
            // stays as it is.
            SaveFilename(submission);
            return sendTaskImpl.Execute(account, dc);
        }

        /// <summary>
        /// Loads the submission's formats document and checks the account's MRI code against it;
        /// the checker decides what counts as a mismatch.
        /// </summary>
        private void CheckMriCode(
            IAccount account,
            IFns534SubmissionDocument report)
        {
            // The cast assumes the formats getter returns a LandaNexFnsDocument for a submission;
            // any other type throws here.
            var document = (LandaNexFnsDocument)formatsDocumentGetter.Get(report, false);
            mriCodeChecker.CheckMriCode(account.MriCode, document);
        }

        /// <summary>
        /// Validates the file name first and saves it only if validation does not throw. Only the
        /// submission's name is validated here; the second argument is null.
        /// </summary>
        private void SaveFilename(IFns534SubmissionDocument submission)
        {
            filenameManager.ValidateFilenames(submission.FileName, null);
            filenameManager.SaveFilename(submission);
        }

        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IFnsDocumentFilenameManager filenameManager;
        private readonly IFnsDocumentMriCodeChecker mriCodeChecker;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly ISendFns534SubmissionDCTaskImpl sendTaskImpl;
    }
}
