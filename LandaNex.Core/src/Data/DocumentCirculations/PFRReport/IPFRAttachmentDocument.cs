/*
 * Attachment document subtype that adds no members to IAttachmentDocument.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPFRAttachmentDocument : IAttachmentDocument
    {
    }
}
