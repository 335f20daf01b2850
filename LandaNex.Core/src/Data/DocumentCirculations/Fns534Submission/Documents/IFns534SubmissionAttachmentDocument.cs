/*
 * An attachment document that also states which Fns534SubmissionAttachmentType it is.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents
{
    public interface IFns534SubmissionAttachmentDocument : IAttachmentDocument
    {
        Fns534SubmissionAttachmentType AttachmentType { get; }
    }
}
