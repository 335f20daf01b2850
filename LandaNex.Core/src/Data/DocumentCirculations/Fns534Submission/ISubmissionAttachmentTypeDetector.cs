/*
 * Classifies a non-null submission attachment from its content and file name. It returns the
 * attachment type and passes a form name back through the out parameter.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public interface ISubmissionAttachmentTypeDetector
    {
        Fns534SubmissionAttachmentType Detect([NotNull] IDocumentProxy attachment, [NotNull] string filename, out string formName);
    }
}
