/*
 * Specializes the shared FNS 534 check-result retriever for submission DCs. It passes every
 * collaborator straight to the base class and only supplies the document type that identifies
 * warrants.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking
{
    public class Fns534SubmissionCheckResultRetriever : Fns534CheckResultRetriever<IFns534SubmissionDC>, IFns534SubmissionCheckResultRetriever
    {
        public Fns534SubmissionCheckResultRetriever(IFns534SubmissionDCManager submissionManager, IDocumentsContentsUpdater<IFns534SubmissionDC> documentsContentsUpdater, ICheckResultsSaver checkResultsSaver, ICheckResultsWarrantValidator checkResultsWarrantValidator, IDCStatusUpdater<IFns534SubmissionDC> dcStatusUpdater) : base(submissionManager, documentsContentsUpdater, checkResultsSaver, checkResultsWarrantValidator, dcStatusUpdater)
        {
        }

        /// <summary>
        /// This is the submission-specific warrant document type, which the base retriever is given
        /// in place of the report one.
        /// </summary>
        public override string WarrantDocumentType => Docflows.Models.Types.DocumentType.Fns534Submission.Warrant;
    }
}
