/*
 * Stages of an Fns534 submission circulation, numbered 0 to 9, plus the circulation interface that
 * exposes the submission document and a settable status. Unlike Fns534ReportDCStatus, Delivered
 * (6) comes before DeliveryFailed (7) here, and there are no acceptance stages.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public enum Fns534SubmissionDCStatus
    {
        New = 0,
        CheckProcessing = 1,
        CheckedErrors = 2,
        CheckedWarnings = 3,
        CheckedOK = 4,
        Sent = 5,
        Delivered = 6,
        DeliveryFailed = 7,
        Processed = 8,
        ProcessingFailed = 9,
    }

    public interface IFns534SubmissionDC : IFns534DC
    {
        IFns534SubmissionDocument GetSubmission();

        Fns534SubmissionDCStatus Status { get; set; }
    }
}
