/*
 * Chooses the recipient codes for the check service by dispatching on the circulation type to the
 * report, submission or ION recipient retriever. The report and submission retrievers also receive
 * the account. The ION retriever works from the circulation alone and reads the codes from its
 * request document. Any other circulation type raises WrongDCTypeArgumentException.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public class WarrantCheckRecipientsRetriever : IWarrantCheckRecipientsRetriever
    {
        private readonly IFns534ReportRecipientsRetriever fns534ReportRecipientsRetriever;
        private readonly IFns534SubmissionRecipientsRetriever fns534SubmissionRecipientsRetriever;
        private readonly IIonRecipientsRetriever ionRecipientsRetriever;

        public WarrantCheckRecipientsRetriever([NotNull] IFns534ReportRecipientsRetriever fns534ReportRecipientsRetriever,
                                               [NotNull] IFns534SubmissionRecipientsRetriever fns534SubmissionRecipientsRetriever,
                                               [NotNull] IIonRecipientsRetriever ionRecipientsRetriever)
        {
            this.fns534ReportRecipientsRetriever = fns534ReportRecipientsRetriever ?? throw new ArgumentNullException(nameof(fns534ReportRecipientsRetriever));
            this.fns534SubmissionRecipientsRetriever = fns534SubmissionRecipientsRetriever ?? throw new ArgumentNullException(nameof(fns534SubmissionRecipientsRetriever));
            this.ionRecipientsRetriever = ionRecipientsRetriever ?? throw new ArgumentNullException(nameof(ionRecipientsRetriever));
        }

        /// <summary>
        /// The parameter has the broad IDC type, so the type checks happen at run time. Both
        /// arguments are checked for null before any dispatch, even though the ION branch does not
        /// use the account.
        /// </summary>
        public FnsRecipients GetRecipientsForCheckService([NotNull] IAccount account, [NotNull] IDC dc)
        {
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // Cases are matched in written order, so a circulation implementing several of these
            // interfaces goes to the first matching retriever. The order is the same as in
            // SignCertificateFromDCExtractor.
            switch (dc)
            {
            case IFns534ReportDC fns534ReportDC:
                return fns534ReportRecipientsRetriever.GetRecipientsForCheckService(account, fns534ReportDC);
            case IFns534SubmissionDC fns534SubmissionDC:
                return fns534SubmissionRecipientsRetriever.GetRecipientsForCheckService(account, fns534SubmissionDC);
            case IFnsIonDC fnsIonDC:
                return ionRecipientsRetriever.GetRecipientsForCheckService(fnsIonDC);
            default:
                // There are no default recipients, so an unsupported circulation stops the check
                // request before any meta information is built.
                throw new WrongDCTypeArgumentException(dc);
            }
        }
    }
}
