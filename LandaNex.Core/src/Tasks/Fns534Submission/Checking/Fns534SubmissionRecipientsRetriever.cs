/*
 * Works out the recipients for the check service. It parses the submission form and checks the
 * account's MRI code against it. It then pairs the form's IFNS code with the form's MRI code when
 * the form provides one, and with the account's MRI code otherwise.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class Fns534SubmissionRecipientsRetriever : IFns534SubmissionRecipientsRetriever
    {
        public Fns534SubmissionRecipientsRetriever(
            [NotNull] IFormatsDocumentGetter formatsDocumentGetter,
            [NotNull] IFnsDocumentMriCodeChecker mriCodeChecker)
        {
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
            this.mriCodeChecker = mriCodeChecker ?? throw new ArgumentNullException(nameof(mriCodeChecker));
        }

        public FnsRecipients GetRecipientsForCheckService(IAccount account, IFns534SubmissionDC dc)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            // The parsed form must be a LandaNexFnsDocument; any other type fails this cast.
            var submission = (LandaNexFnsDocument) formatsDocumentGetter.Get(dc.GetSubmission(), false);
            // The check runs before the choice below, so whatever it rejects stops the method
            // before any recipients are built.
            mriCodeChecker.CheckMriCode(account.MriCode, submission);
            // Example: if the form gives no MRI code, the recipients become the form's IFNS code
            // plus account.MriCode. If it does give one, the form's own MriCode is used instead.
            if (!submission.MriCodeProvidedByForm)
            {
                return new FnsRecipients(submission.IfnsCode, account.MriCode);
            }
            return new FnsRecipients(submission.IfnsCode, submission.MriCode);
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFnsDocumentMriCodeChecker mriCodeChecker;
    }
}
