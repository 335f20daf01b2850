/*
 * Problems found in a report's file set: a file that is not recognized, a missing NDS report, or
 * an attachment that is missing or duplicated.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public enum ReportFilesProblemType
    {
        UnknownFile = 0,
        MissingNdsReport,
        MissingAttachment,
        DuplicateAttachment
    }
}
