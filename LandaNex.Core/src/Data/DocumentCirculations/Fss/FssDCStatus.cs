/*
 * Stages of an Fss circulation, numbered 0 to 8. There is no CheckProcessing stage here, so
 * CheckedErrors is 1, while in Fns534SubmissionDCStatus the same name is 2.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    // ReSharper disable InconsistentNaming
    public enum FssDCStatus
    {
        New = 0,
        CheckedErrors = 1,
        CheckedWarnings = 2,
        CheckedOK = 3,
        Sent = 4,
        Delivered = 5,
        DeliveryFailed = 6,
        Processed = 7,
        ProcessingFailed = 8,
    }
    // ReSharper restore InconsistentNaming
}
