/*
 * Attachment document that also reports which kind of report attachment it is.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public interface IReportAttachmentDocument : IAttachmentDocument
    {
        ReportAttachmentType AttachmentType { get; }
    }
}
