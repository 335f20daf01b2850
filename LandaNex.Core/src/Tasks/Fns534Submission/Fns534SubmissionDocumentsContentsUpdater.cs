/*
 * Specialises the shared documents-contents updater for FNS 534 submissions. It supplies only the
 * collaborators and the document and warrant types to work on. All of the updating logic comes
 * from the base class.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using KE.API;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission
{
    public class Fns534SubmissionDocumentsContentsUpdater : DocumentsContentsUpdater<IFns534SubmissionDC>
    {
        /// <summary>
        /// The base constructor runs before the checks below, so it receives the arguments first.
        /// These checks then reject any null the base has let through.
        /// </summary>
        public Fns534SubmissionDocumentsContentsUpdater([NotNull] IFns534SubmissionDCManager submissionDcManager, [NotNull] IWarrantToDCAssigner warrantToDcAssigner, [NotNull] IContentCompressor contentCompressor, [NotNull] IFormatsDocumentGetter formatsDocumentGetter)
            : base(submissionDcManager, warrantToDcAssigner, contentCompressor, formatsDocumentGetter)
        {
            if (submissionDcManager == null)
                throw new System.ArgumentNullException("submissionDcManager");
            if (warrantToDcAssigner == null)
                throw new System.ArgumentNullException("warrantToDcAssigner");
            if (contentCompressor == null)
                throw new System.ArgumentNullException("contentCompressor");
            if (formatsDocumentGetter == null)
                throw new System.ArgumentNullException("formatsDocumentGetter");
        }

        /// <summary>
        /// The message and its attachments are the document types this updater handles. A new array
        /// is built on every read, so a caller that changes it does not affect other callers.
        /// </summary>
        public override string[] TargetDocumentTypes { get { return new[] {DocumentType.Fns534Submission.Message, DocumentType.Fns534Submission.Attachment}; } }
        /// <summary>
        /// Identifies which documents are treated as the warrant for this kind of circulation.
        /// </summary>
        public override string TargetWarrantType { get { return DocumentType.Fns534Submission.Warrant; } }
    }
}
