/*
 * Attachment document kind that adds nothing to IAttachmentDocument and differs only as a type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPFRReportProtocolAppendixDocument : IAttachmentDocument
    {
    }
}
